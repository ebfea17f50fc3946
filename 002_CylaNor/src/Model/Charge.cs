namespace CylaNor.Model
{
    /// <summary>
    /// A product that can be bought, with its prices in won and yuan.
    /// </summary>
    public class Charge
    {
        public string pc_idx { get; set; }
        public string pc_name { get; set; }
        public string pc_price_kr { get; set; }
        public string pc_price_cn { get; set; }
    }
}
