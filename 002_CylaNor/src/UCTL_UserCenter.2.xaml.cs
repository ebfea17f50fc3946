using CylaNor.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace CylaNor
{
    /// <summary>
    /// UCTL_UserCenter.xaml 의 상호 작용 논리
    /// </summary>
    public partial class UCTL_UserCenter : UserControl
    {
        /// <summary>
        /// Handed in by the owner window when this control is created.
        /// </summary>
        Win_SubContent win_SubContent;

        /// <summary>
        /// One loader field serves all four tabs, so only one board load can run at once. Clicks
        /// are refused while this thread is alive.
        /// </summary>
        Thread Thr_Loader;
        /// <summary>
        /// The item last selected in each list. It is null when the selection is cleared, and every
        /// open-detail handler returns on null.
        /// </summary>
        public BoardItem SelectedNotice { get; set; }
        public BoardItem SelectedFAQ { get; set; }
        public BoardItem SelectedAnswer { get; set; }
        public BoardItem SelectedReview { get; set; }
        /// <summary>
        /// Board contents as last fetched. A reload swaps in a new collection, and submitted posts
        /// go in at index 0 of the question and review lists.
        /// </summary>
        public ObservableCollection<BoardItem> OVC_Notice { get; set; }
        public ObservableCollection<BoardItem> OVC_FAQ { get; set; }
        public ObservableCollection<BoardItem> OVC_Answer { get; set; }
        public ObservableCollection<BoardItem> OVC_Review { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string property)
        {
            /// PropertyChanged 이벤트 핸들러에 등록되어 있는 대리자가 있는지 체크한다.
            if (PropertyChanged != null)
            {
                /// 등록되어 있는 대리자가 있다면
                /// 이벤트 핸들러에 등록되어 있는 대리자를 실행한다.
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// The loading panel shows and all board and write panels stay hidden until the first
        /// render loads the notices.
        /// </summary>
        public UCTL_UserCenter(Win_SubContent win_SubContent)
        {
            InitializeComponent();

            this.win_SubContent = win_SubContent;

            gd_Load.Visibility = Visibility.Visible;
            this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
            this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
            this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
            this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
            this.gd_QustionWrite.Visibility = Visibility.Hidden;
            this.gd_ReviewWrite.Visibility = Visibility.Hidden;


            // The index chain in Cbb_FAQCategory_SelectionChanged depends on this order: 0 all, 1
            // PC, 2 Android, 3 IOS.
            cbb_FAQCategory.Items.Add("전체");
            cbb_FAQCategory.Items.Add("PC");
            cbb_FAQCategory.Items.Add("Android");
            cbb_FAQCategory.Items.Add("IOS");
            // Setting the index fires SelectionChanged immediately, so the unfiltered FAQ list
            // loads synchronously while the control is built. This needs InitializeComponent and
            // the items to come first.
            cbb_FAQCategory.SelectedIndex = 0;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The first load is deferred to the first rendered frame, so the loading panel is on
            // screen before the fetch blocks.
            PresentationSource ps = PresentationSource.FromVisual((Visual)sender);
            ps.ContentRendered += PresentationSource_ContentRendered; // Event Handler에 추가
        }
        /// <summary>
        /// This runs on the UI thread, so input is blocked until the fetch returns, and the Invoke
        /// below runs inline. The handler removes itself first, so each subscription fires once
        /// even if Loaded subscribes again.
        /// </summary>
        private void PresentationSource_ContentRendered(object sender, EventArgs e)
        {
            ((PresentationSource)sender).ContentRendered -= PresentationSource_ContentRendered; // Event Handler에서 제거
            OVC_Notice = Module_Main.GET_BoardList("1", "");
            Dispatcher.Invoke(() =>
            {
                lbx_NoticeList.ItemsSource = OVC_Notice;
                gd_Load.Visibility = Visibility.Hidden;
                this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Visible;
            });
            // 내부, 외부에서 접근 가능하도록
            this.DataContext = this;
        }
        private void IMG_CLOSE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the shared sub window if there is one, and always clears the static
            // reference.
            if (MainWindow._win_SubContent != null) MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;



        }

        private void Bd_Notice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click during a running load only shows a message; nothing is queued.
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }

            // Control changes go through Dispatcher.Invoke, which waits. The panels are therefore
            // hidden before the fetch and the board is shown only after it.
            Thr_Loader = new Thread(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    gd_Load.Visibility = Visibility.Visible;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                    this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
                    this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                    this.gd_QustionWrite.Visibility = Visibility.Hidden;
                    this.gd_ReviewWrite.Visibility = Visibility.Hidden;
                });

                OVC_Notice = Module_Main.GET_BoardList("1", "");
                Dispatcher.Invoke(() =>
                {
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Visible;
                });
            });
            // Marked background, so an unfinished fetch does not hold the process open at exit.
            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        private void Bd_FAQ_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The same guard as the other tabs, since they all share Thr_Loader.
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }

            Thr_Loader = new Thread(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    gd_Load.Visibility = Visibility.Visible;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                    this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
                    this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                    this.gd_QustionWrite.Visibility = Visibility.Hidden;
                    this.gd_ReviewWrite.Visibility = Visibility.Hidden;
                });
                // Reloading from the tab fetches all FAQs with an empty filter, regardless of the
                // combo box selection.
                OVC_FAQ = Module_Main.GET_BoardList("2", "");
                Dispatcher.Invoke(() =>
                {
                    lbx_FAQList.ItemsSource = OVC_FAQ;
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Visible;
                });
            });
            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        private void Bd_Answer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }


            Thr_Loader = new Thread(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    gd_Load.Visibility = Visibility.Visible;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                    this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
                    this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                    this.gd_QustionWrite.Visibility = Visibility.Hidden;
                    this.gd_ReviewWrite.Visibility = Visibility.Hidden;
                });
                // The fetch hands back a fresh collection, so the list must be rebound to it.
                OVC_Answer = Module_Main.GET_BoardList("4", "");
                Dispatcher.Invoke(() =>
                {
                    lbx_AnswerList.ItemsSource = OVC_Answer;
                    lbx_AnswerList.ItemsSource = OVC_Answer;
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Visible;
                });
            });

            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        private void Bd_Review_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }

            Thr_Loader = new Thread(() =>
            {
                Dispatcher.Invoke(() =>
                {
                    gd_Load.Visibility = Visibility.Visible;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                    this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
                    this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                    this.gd_QustionWrite.Visibility = Visibility.Hidden;
                    this.gd_ReviewWrite.Visibility = Visibility.Hidden;
                });

                // Rebinding is needed because the fetch replaces the collection instead of filling
                // it.
                OVC_Review = Module_Main.GET_BoardList("14", "");
                Dispatcher.Invoke(() =>
                {
                    lbx_ReviewList.ItemsSource = OVC_Review;
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Visible;
                });
            });
            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        private void Lbx_NoticeList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// When the selection is cleared, SelectedItem is null, and so is SelectedNotice.
        /// </summary>
        private void Lbx_NoticeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox _lbx = (ListBox)sender;
            SelectedNotice = (BoardItem)_lbx.SelectedItem;
        }

        private void Lbx_NoticeList_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// The detail window gets the same board code as the list. ShowDialog blocks until that
        /// window closes.
        /// </summary>
        private void Lbx_NoticeList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedNotice == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedNotice, "1");
            _win_detail.ShowDialog();
        }

        private void Lbx_FAQList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        private void Lbx_FAQList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox _lbx = (ListBox)sender;
            SelectedFAQ = (BoardItem)_lbx.SelectedItem;
        }
        private void Lbx_FAQList_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// One FAQ open at a time: the clicked item toggles Select and all others are set to false,
        /// so clicking the open item closes it. Matching is by reference against the current
        /// OVC_FAQ.
        /// </summary>
        private void Lbx_FAQList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            foreach (var data in OVC_FAQ)
            {
                if (data == SelectedFAQ)
                {
                    if (data.Select == true)
                        data.Select = false;
                    else
                        data.Select = true;
                }
                else
                {
                    data.Select = false;
                }
            }
        }

        /// <summary>
        /// Turns the combo index into the filter for the FAQ request. The Android item sends "AOS",
        /// not the text shown.
        /// </summary>
        private void Cbb_FAQCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbb_FAQCategory.SelectedIndex == 0)
                OVC_FAQ = Module_Main.GET_BoardList("2", "");
            else if (cbb_FAQCategory.SelectedIndex == 1)
                OVC_FAQ = Module_Main.GET_BoardList("2", "PC");
            else if (cbb_FAQCategory.SelectedIndex == 2)
                OVC_FAQ = Module_Main.GET_BoardList("2", "AOS");
            else if (cbb_FAQCategory.SelectedIndex == 3)
                OVC_FAQ = Module_Main.GET_BoardList("2", "IOS");

            // Already on the UI thread here, so Invoke runs the rebind inline.
            Dispatcher.Invoke(() =>
            {
                lbx_FAQList.ItemsSource = OVC_FAQ;
            });
        }

        private void Lbx_AnswerList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void Lbx_AnswerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox _lbx = (ListBox)sender;
            SelectedAnswer = (BoardItem)_lbx.SelectedItem;
        }
        private void Lbx_AnswerList_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// With Owner set, the dialog stays in front of the main window and closes along with it.
        /// </summary>
        private void Lbx_AnswerList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedAnswer == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedAnswer, "4");
            _win_detail.Owner = MainWindow._MainWindow; ;
            _win_detail.ShowDialog();
        }

        private void Lbx_ReviewList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void Lbx_ReviewList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox _lbx = (ListBox)sender;
            SelectedReview = (BoardItem)_lbx.SelectedItem;
        }
        private void Lbx_ReviewList_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void Lbx_ReviewList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedReview == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedReview, "14");
            _win_detail.Owner = MainWindow._MainWindow; ;
            _win_detail.ShowDialog();
        }

        /// <summary>
        /// The question tab underline (bd_Line3) stays on while the write panel takes the list's
        /// place.
        /// </summary>
        private void Bt_WriteQ_Click(object sender, RoutedEventArgs e)
        {
            this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
            this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
            this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
            this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
            this.bd_Line3.Visibility = this.gd_QustionWrite.Visibility = Visibility.Visible;
            this.gd_ReviewWrite.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// A subject or content equal to its placeholder is treated as empty. The subject is
        /// checked first.
        /// </summary>
        private void Bt_QustionApply_Click(object sender, RoutedEventArgs e)
        {
            string _subject = tb_QustionSubject.Text;
            string _content = tb_QustionContent.Text;

            if (_subject.Equals(string.Empty) || _subject.Equals("제목"))
            {
                Module_Main.ShowMessageBox("CylaNor", "제목을 입력해주세요.");
                tb_QustionSubject.Focus();
            }

            else if (_content.Equals(string.Empty) || _content.Equals("내용을 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "내용을 입력해주세요.");
                tb_QustionContent.Focus();
            }

            else
            {
                // Built ahead of the request and displayed only on success. Fields the server
                // assigns stay empty, and the date uses the local clock in "yyyy-MM-dd HH:mm:ss".
                BoardItem _data = new BoardItem()
                {
                    b_idx = "",
                    b_title = _subject,
                    b_title_en = "",
                    b_title_cn = "",
                    b_title_jp = "",
                    b_contents = _content,
                    b_contents_en = "",
                    b_contents_cn = "",
                    b_contents_jp = "",
                    b_user_idx = Module_Main.MyInfo.m_idx,
                    m_name = Module_Main.MyInfo.m_name,
                    b_regdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    b_hits = "0",
                    comment_cnt = "0",
                    b_reply = "",
                    num = "",
                    file = "",
                    b_cate = "",
                    type = "Answer"
                };

                // Uses the question list's board code. An empty string means the post failed;
                // otherwise the value becomes b_idx.
                string _result = Module_Main.INPUT_Question("4", _subject, _content);

                if (_result.Equals(string.Empty))
                {
                    Module_Main.ShowMessageBox("CylaNor", "작성에 실패하였습니다. 잠시후 다시 시도해주세요.");
                }

                else
                {
                    _data.b_idx = _result;
                    // Put at the top, so the new post appears first without reloading.
                    OVC_Answer.Insert(0, _data);


                    // Reset only after success, so the user's text survives a failed attempt.
                    tb_QustionSubject.Text = "제목";
                    tb_QustionContent.Text = "내용을 입력해주세요.";
                }
                // The question list is shown again whether the post succeeded or not.
                this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Visible;
                this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                this.gd_QustionWrite.Visibility = Visibility.Hidden;
                this.gd_ReviewWrite.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The review text boxes use these same placeholder handlers. The placeholder is cleared on
        /// focus only if untouched, and restored when the box is left empty.
        /// </summary>
        private void Tb_QustionSubject_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox _tb = sender as TextBox;
            if (_tb.Text.Equals("제목")) _tb.Text = string.Empty;
        }

        private void Tb_QustionSubject_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox _tb = sender as TextBox;
            if (_tb.Text.Equals("제목") || _tb.Text.Equals(string.Empty)) _tb.Text = "제목";
        }

        private void Tb_QustionContent_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox _tb = sender as TextBox;
            if (_tb.Text.Equals("내용을 입력해주세요.")) _tb.Text = string.Empty;
        }

        private void Tb_QustionContent_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox _tb = sender as TextBox;
            if (_tb.Text.Equals("내용을 입력해주세요.") || _tb.Text.Equals(string.Empty)) _tb.Text = "내용을 입력해주세요.";
        }

        /// <summary>
        /// Only the review underline stays lit: the question-write line hides bd_Line3 before
        /// bd_Line4 is shown.
        /// </summary>
        private void Bt_WriteReview_Click(object sender, RoutedEventArgs e)
        {
            this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;

            this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
            this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
            this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
            this.bd_Line3.Visibility = this.gd_QustionWrite.Visibility = Visibility.Hidden;
            this.bd_Line4.Visibility = this.gd_ReviewWrite.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same steps as the question form, using the review board code and type "Review".
        /// </summary>
        private void Bt_ReviewApply_Click(object sender, RoutedEventArgs e)
        {
            string _subject = tb_ReviewSubject.Text;
            string _content = tb_ReviewContent.Text;

            if (_subject.Equals(string.Empty) || _subject.Equals("제목"))
            {
                Module_Main.ShowMessageBox("CylaNor", "제목을 입력해주세요.");
                tb_ReviewSubject.Focus();
            }

            else if (_content.Equals(string.Empty) || _content.Equals("내용을 입력해주세요."))
            {
                Module_Main.ShowMessageBox("CylaNor", "내용을 입력해주세요.");
                tb_ReviewContent.Focus();
            }

            else
            {
                BoardItem _data = new BoardItem()
                {
                    b_idx = "",
                    b_title = _subject,
                    b_title_en = "",
                    b_title_cn = "",
                    b_title_jp = "",
                    b_contents = _content,
                    b_contents_en = "",
                    b_contents_cn = "",
                    b_contents_jp = "",
                    b_user_idx = Module_Main.MyInfo.m_idx,
                    m_name = Module_Main.MyInfo.m_name,
                    b_regdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    b_hits = "0",
                    comment_cnt = "0",
                    b_reply = "",
                    num = "",
                    file = "",
                    b_cate = "",
                    type = "Review"
                };

                // An empty result means the post was not stored, and the local item is dropped.
                string _result = Module_Main.INPUT_Question("14", _subject, _content);

                if (_result.Equals(string.Empty))
                {
                    Module_Main.ShowMessageBox("CylaNor", "작성에 실패하였습니다. 잠시후 다시 시도해주세요.");
                }

                else
                {
                    _data.b_idx = _result;
                    // Added first in the list, in the same order a fresh load would give.
                    OVC_Review.Insert(0, _data);

                    tb_ReviewSubject.Text = "제목";
                    tb_ReviewContent.Text = "내용을 입력해주세요.";
                }
                this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Hidden;
                this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Visible;
                this.gd_QustionWrite.Visibility = Visibility.Hidden;
                this.gd_ReviewWrite.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Scrolls by the raw wheel delta. One notch up gives Delta +120, so an offset of 300
        /// becomes 180. Handled stops the inner ListBox from scrolling too.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
