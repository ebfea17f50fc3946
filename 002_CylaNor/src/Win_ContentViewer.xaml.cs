using System.Windows;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// Shows one alarm: title, date and contents.
    /// </summary>
    public partial class Win_ContentViewer : Window
    {
        public Win_ContentViewer(Alarm alarm)
        {
            InitializeComponent();
            DataContext = alarm;
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
