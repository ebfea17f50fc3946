using System.ComponentModel;

namespace CylaNor.Model
{
    /// <summary>
    /// A post of a board (notice, FAQ, question, review). b_reply holds the answer to a question.
    /// </summary>
    public class BoardItem : INotifyPropertyChanged
    {
        private bool _Select;

        public string b_idx { get; set; }
        public string b_title { get; set; }
        public string b_title_en { get; set; }
        public string b_title_cn { get; set; }
        public string b_title_jp { get; set; }
        public string b_contents { get; set; }
        public string b_contents_en { get; set; }
        public string b_contents_cn { get; set; }
        public string b_contents_jp { get; set; }
        public string b_user_idx { get; set; }
        public string m_name { get; set; }
        public string b_regdate { get; set; }
        public string b_hits { get; set; }
        public string comment_cnt { get; set; }
        public string b_reply { get; set; }
        public string num { get; set; }
        public string file { get; set; }
        public string b_cate { get; set; }
        public string type { get; set; }

        /// <summary>
        /// True while the FAQ list shows this item's contents.
        /// </summary>
        public bool Select
        {
            get { return _Select; }
            set
            {
                _Select = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Select"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// An alarm is a post of the alarm board.
    /// </summary>
    public class Alarm : BoardItem
    {
    }
}
