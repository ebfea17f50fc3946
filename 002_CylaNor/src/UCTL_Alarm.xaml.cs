/*
 * Shows the alarm list and opens the chosen alarm in a viewer window. On load it waits for the
 * first ContentRendered of its presentation source, then detaches, fetches the list with
 * Module_Main.GET_AlamList(false), binds it to the list box and swaps the loading grid for the
 * list. A selection change stores the alarm in SelectedNotice, and a left-button release then
 * opens that alarm in a modal viewer. The close image closes the sub-content window shared through
 * MainWindow._win_SubContent.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// UCTL_Alarm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UCTL_Alarm : UserControl
    {
        public Alarm SelectedNotice { get; set; }
        private Win_SubContent win_SubContent;
        public ObservableCollection<Alarm> OVC_Alarm;
        public UCTL_Alarm(Win_SubContent win_SubContent)
        {
            // Set before InitializeComponent, so XAML bindings already find this control as their
            // source when they are created.
            this.DataContext = this;
            InitializeComponent();
            this.win_SubContent = win_SubContent;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Window가 최소화 됐다가 복원 했을때 화면 깨짐 방지
            System.Windows.PresentationSource source = System.Windows.PresentationSource.FromVisual((System.Windows.Media.Visual)sender);
            // The list load is deferred until the first render; the handler detaches itself, so it
            // runs once per Loaded event.
            source.ContentRendered += PresentationSource_ContentRendered; //최대화 복원시 화면깨짐
        }

        /// <summary>
        /// 최대화복원 화면깨짐 방지를 위한 이벤트 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresentationSource_ContentRendered(object sender, EventArgs e)
        {
            ((PresentationSource)sender).ContentRendered -= this.PresentationSource_ContentRendered;
            // Invoke runs the load synchronously on the control's dispatcher thread.
            this.Dispatcher.Invoke(new Action(() =>  {
                OVC_Alarm = Module_Main.GET_AlamList(false);
                lbx_NoticeList.ItemsSource = OVC_Alarm;
                gd_Load.Visibility = Visibility.Collapsed;
                lbx_NoticeList.Visibility = Visibility.Visible;

                this.DataContext = this;
            }));
        }

        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow._win_SubContent != null)
                MainWindow._win_SubContent.Close();

            // Clearing the shared reference, even when it was already null, means the next open
            // creates a fresh window.
            MainWindow._win_SubContent = null;
        }

        private void Lbx_NoticeList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        private void Lbx_NoticeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lbx = (ListBox)sender;
            SelectedNotice = (Alarm)lbx.SelectedItem;
        }

        private void Lbx_NoticeList_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void IMG_NOTICE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            
        }

        #region SelectedNotice 바인딩
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion

        private void Lbx_NoticeList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release before any item is selected opens nothing.
            if (SelectedNotice == null)
                return;

            Win_ContentViewer win_ContentViewer = new Win_ContentViewer(SelectedNotice);
            win_ContentViewer.Owner = MainWindow._MainWindow;
            // ShowDialog blocks here until the viewer closes, and the owner keeps the viewer above
            // the main window.
            win_ContentViewer.ShowDialog();
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // Offset 300 with Delta 120 gives 180, so a forward wheel turn scrolls up by the raw
            // delta.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking the event handled stops the default wheel scroll, so the scroll is not
            // applied twice.
            e.Handled = true;
        }
    }
}
