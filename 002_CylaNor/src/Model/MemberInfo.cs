namespace CylaNor.Model
{
    /// <summary>
    /// The logged-in member.
    /// </summary>
    public class MemberInfo
    {
        public string m_idx { get; set; }
        public string m_id { get; set; }
        public string m_pw { get; set; }
        public string m_name { get; set; }
        public string m_expire_datetime { get; set; }
    }
}
