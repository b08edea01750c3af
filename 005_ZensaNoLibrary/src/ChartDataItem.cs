namespace ZensaNoLibrary
{
    /// <summary>
    /// One value of a ChartControl, with its optional title, link, colour and nested data.
    /// </summary>
    public class ChartDataItem
    {
        public double DataPoint { get; set; }
        public string Title { get; set; }
        public string URL { get; set; }
        public string Color { get; set; }
        public _DataCollection DataCollection { get; set; }
    }
}
