/*
 * A WPF user control that shows four board lists (notices, FAQ, answers and reviews) and two forms
 * for posting a question or a review. Each tab click hides every panel and shows gd_Load. It then
 * fetches the list with Module_Main.GET_BoardList on a background thread and, back on the
 * dispatcher, binds the list to its ListBox and shows that tab's grid and underline border. The
 * single Thr_Loader field is shared by all four tab handlers, so a new load is refused while one
 * is still running. Selection handlers keep the Selected* properties current, and mouse-up
 * handlers read them to open Win_DetailBoard or to toggle FAQ entries.
 */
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
        Win_SubContent win_SubContent;

        /// <summary>
        /// Thread of the most recent tab load. Its IsAlive state is the only thing that stops two
        /// tab loads from overlapping, and all four tab handlers check it before starting a new
        /// thread.
        /// </summary>
        Thread Thr_Loader;
        /// <summary>
        /// Each Selected* property is written by its list's SelectionChanged handler and read by
        /// that list's mouse-up handler. A null value means nothing is selected in that list.
        /// </summary>
        public BoardItem SelectedNotice { get; set; }
        public BoardItem SelectedFAQ { get; set; }
        public BoardItem SelectedAnswer { get; set; }
        public BoardItem SelectedReview { get; set; }
        /// <summary>
        /// Each collection is replaced by a fresh GET_BoardList result on every load, so
        /// ItemsSource is reassigned after each fetch. The post handlers insert into OVC_Answer and
        /// OVC_Review directly so that a new entry appears without a reload.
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
        /// Starts with only the loading grid visible and every tab and write form hidden. Nothing
        /// is fetched here except what the category selection below triggers; the notice list waits
        /// for the first render.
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
            

            // The item order is what Cbb_FAQCategory_SelectionChanged maps by index: 0 sends an
            // empty filter, 1 sends "PC", 2 sends "AOS" and 3 sends "IOS".
            cbb_FAQCategory.Items.Add("전체");
            cbb_FAQCategory.Items.Add("PC");
            cbb_FAQCategory.Items.Add("Android");
            cbb_FAQCategory.Items.Add("IOS");
            // Moving SelectedIndex from -1 to 0 raises SelectionChanged on the combo box, which
            // can run a FAQ fetch during construction.
            cbb_FAQCategory.SelectedIndex = 0;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // ContentRendered belongs to the PresentationSource, not the control, so the handler
            // is attached there once the control is in a visual tree. Deferring the notice fetch
            // to it means the loading grid has been drawn at least once first.
            PresentationSource ps = PresentationSource.FromVisual((Visual)sender);
            ps.ContentRendered += PresentationSource_ContentRendered; // Event Handler에 추가
        }
        /// <summary>
        /// Detaches itself before doing anything, so the initial notice load runs once even though
        /// ContentRendered can be raised again on later renders.
        /// </summary>
        private void PresentationSource_ContentRendered(object sender, EventArgs e)
        {
            ((PresentationSource)sender).ContentRendered -= PresentationSource_ContentRendered; // Event Handler에서 제거
            // This handler runs on the UI thread, so the fetch blocks rendering until it returns.
            // The Dispatcher.Invoke below therefore executes its lambda immediately on the same
            // thread.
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
            // Closes the host window through the static MainWindow._win_SubContent and then clears
            // that field. The null check lets a click after the field was already cleared pass
            // without error.
            if (MainWindow._win_SubContent != null) MainWindow._win_SubContent.Close();
            MainWindow._win_SubContent = null;
        }

        private void Bd_Notice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any tab click while a load thread is still alive only shows the "loading, please
            // wait" message and returns, so at most one fetch runs at a time.
            if (Thr_Loader != null && Thr_Loader.IsAlive)
            {
                Module_Main.ShowMessageBox("CylaNor", "로드중입니다. 잠시만 기다려주세요.");
                return;
            }

            // The thread hides every panel and shows gd_Load before the fetch, so the user sees
            // the loading grid while GET_BoardList waits. The bind and show step comes after the
            // fetch, and both UI steps go through Dispatcher.Invoke because controls may only be
            // touched on their own thread.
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

                // OVC_Notice is written on the background thread. The UI reads it only inside the
                // following Invoke, after the assignment has finished.
                OVC_Notice = Module_Main.GET_BoardList("1", "");
                Dispatcher.Invoke(() =>
                {
                    lbx_NoticeList.ItemsSource = OVC_Notice;
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Visible;
                });
            });
            // A background thread does not keep the process alive, so closing the application is
            // not held up by a pending fetch.
            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        /// <summary>
        /// Same sequence as the notice tab, but with board code "2" and an empty category filter,
        /// bound to lbx_FAQList and the bd_Line2 / gd_FAQ pair.
        /// </summary>
        private void Bd_FAQ_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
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

        /// <summary>
        /// Same sequence with board code "4". The same code is passed to INPUT_Question when
        /// posting a question and to Win_DetailBoard when opening one of these entries.
        /// </summary>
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
                OVC_Answer = Module_Main.GET_BoardList("4", "");
                Dispatcher.Invoke(() =>
                {
                    lbx_AnswerList.ItemsSource = OVC_Answer;
                    gd_Load.Visibility = Visibility.Hidden;
                    this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Visible;
                });
            });

            Thr_Loader.IsBackground = true;
            Thr_Loader.Start();
        }

        /// <summary>
        /// Same sequence with board code "14". The review post and review detail window use the
        /// same code.
        /// </summary>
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
        /// SelectedItem is null when the selection is cleared, which the mouse-up handler checks
        /// before opening a detail window.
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
        /// The mouse button goes down before it comes up, so by the time this runs,
        /// SelectionChanged has already stored the clicked item. ShowDialog blocks here until the
        /// detail window closes.
        /// </summary>
        private void Lbx_NoticeList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedNotice == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedNotice,"1");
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
        /// Accordion toggle: the clicked entry flips its Select flag and every other entry is set
        /// to false. For example, if entry A is open and B is clicked, B becomes true and A false;
        /// clicking B again sets B false, leaving none open. If SelectedFAQ is null, every entry
        /// ends up false.
        /// </summary>
        private void Lbx_FAQList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            foreach(var data in OVC_FAQ)
            {
                if(data == SelectedFAQ)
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
        /// Runs on the UI thread, so the fetch is synchronous here and the Invoke below executes at
        /// once. The second list item, shown as "Android", is sent as "AOS".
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
        /// Same detail flow as notices, with board code "4".
        /// </summary>
        private void Lbx_AnswerList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedAnswer == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedAnswer,"4");
            // Making the main window the owner keeps the dialog above it.
            _win_detail.Owner = MainWindow._MainWindow;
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

        /// <summary>
        /// Same detail flow with board code "14", also owned by the main window.
        /// </summary>
        private void Lbx_ReviewList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedReview == null) return;
            Win_DetailBoard _win_detail = new Win_DetailBoard(SelectedReview,"14");
            _win_detail.Owner = MainWindow._MainWindow;
            _win_detail.ShowDialog();
        }

        /// <summary>
        /// Opens the question form in place of the lists. bd_Line3 is set visible together with
        /// gd_QustionWrite, so the Answer tab's underline stays lit while writing.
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
        private void Bt_QustionApply_Click(object sender, RoutedEventArgs e)
        {
            string _subject = tb_QustionSubject.Text;
            string _content = tb_QustionContent.Text;

            // The placeholder text "제목" kept by the focus handlers counts as empty, so a form the
            // user never typed into is rejected here.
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
                // A local copy of the post for the list. It carries the title, content, the
                // current user's id and name, and the local time in "yyyy-MM-dd HH:mm:ss" form,
                // with counts at "0" and other fields blank; b_idx is filled from the server's
                // reply below.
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

        // An empty result is treated as failure; any other value is stored as the new entry's
        // b_idx.
        string _result = Module_Main.INPUT_Question("4", _subject, _content);

                if (_result.Equals(string.Empty))
                {
                    Module_Main.ShowMessageBox("CylaNor", "작성에 실패하였습니다. 잠시후 다시 시도해주세요.");
                }

                else
                {
                    _data.b_idx = _result;
                    // Inserting at index 0 puts the new question at the top of the bound list
                    // without refetching the board.
                    OVC_Answer.Insert(0, _data);
                   

                    // The boxes are reset to their placeholder texts so that the focus handlers
                    // clear them again on the next write.
                    tb_QustionSubject.Text = "제목";
                    tb_QustionContent.Text = "내용을 입력해주세요.";
                }
                // The view returns to the Answer list whether the post succeeded or failed. On
                // failure the typed text stays in the hidden form.
                this.bd_Line.Visibility = this.gd_Notice.Visibility = Visibility.Hidden;
                this.bd_Line2.Visibility = this.gd_FAQ.Visibility = Visibility.Hidden;
                this.bd_Line3.Visibility = this.gd_Answer.Visibility = Visibility.Visible;
                this.bd_Line4.Visibility = this.gd_Review.Visibility = Visibility.Hidden;
                this.gd_QustionWrite.Visibility = Visibility.Hidden;
                this.gd_ReviewWrite.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// GotFocus clears the placeholder so the user types into an empty box. LostFocus puts it
        /// back when the box is left empty, so "" becomes "제목" and any real text is kept.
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

        /// <summary>
        /// Same placeholder handling for the content box, using "내용을 입력해주세요." as its placeholder.
        /// </summary>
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
        /// Opens the review form. bd_Line4 is shown with gd_ReviewWrite so the Review tab's
        /// underline stays lit, and bd_Line3 is hidden together with the question form.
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
        /// Mirrors the question post, but with board code "14", type "Review", the tb_Review* boxes
        /// and OVC_Review. On both success and failure it returns to the Review list.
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

                string _result = Module_Main.INPUT_Question("14", _subject, _content);

                if (_result.Equals(string.Empty))
                {
                    Module_Main.ShowMessageBox("CylaNor", "작성에 실패하였습니다. 잠시후 다시 시도해주세요.");
                }

                else
                {
                    _data.b_idx = _result;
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
        /// The offset moves by the raw wheel Delta, so one notch (Delta of 120 on a standard wheel)
        /// scrolls 120 units, and a positive Delta lowers the offset, scrolling up. Marking the
        /// event handled stops the bubbling MouseWheel from reaching inner scrolling controls, so
        /// only this ScrollViewer moves.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scv = (ScrollViewer)sender;
            scv.ScrollToVerticalOffset(scv.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
