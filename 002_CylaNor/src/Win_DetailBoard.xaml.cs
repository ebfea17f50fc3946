using System.Windows;
using CylaNor.Model;

namespace CylaNor
{
    /// <summary>
    /// Shows a post of a board; a question (board code 4) shows its answer below, or that none
    /// has come yet.
    /// </summary>
    public partial class Win_DetailBoard : Window
    {
        public Win_DetailBoard(BoardItem item, string code)
        {
            InitializeComponent();
            DataContext = item;
            if (code == "4")
            {
                spn_Reply.Visibility = Visibility.Visible;
                if (string.IsNullOrEmpty(item.b_reply))
                    tblk_Reply.Text = "답변 대기중입니다.";
            }
        }

        private void Bt_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
