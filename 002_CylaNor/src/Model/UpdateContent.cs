namespace CylaNor.Model
{
    public class UpdateContent
    {
        public string di_app_ver { get; set; }
        public string di_content { get; set; }
    }
}
