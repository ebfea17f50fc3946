/*
 * Side window that opens flush against the left edge of the main window, can be dragged from
 * anywhere with the left button, closes on Escape and clears MainWindow._win_SubContent when
 * closed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Tools;

namespace CylaNor
{
    public partial class Win_SubContent : Window
    {
        public Win_SubContent()
        {
            InitializeComponent();
            // Uses this window's Width after InitializeComponent; e.g. main window at Left 500
            // with this window 300 wide gives Left 200.
            Left = MainWindow._MainWindow.Left - this.Width;
            Top = MainWindow._MainWindow.Top;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Releasing capture and sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows
                // treat the press as a title-bar press and run its own move loop.
                ContorlsEvent.ReleaseCapture();
                ContorlsEvent.SendMessage(new WindowInteropHelper(this).Handle, ContorlsEvent.WM_NCLBUTTONDOWN, ContorlsEvent.HT_CAPTION, 0);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the shared static reference so it no longer points to a closed window.
            MainWindow._win_SubContent = null;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        
        }
    }
}
