namespace ZensaNoLibrary
{
    /// <summary>
    /// One pie slice: Data is the path markup that the chart's SliceTemplate binds to.
    /// </summary>
    public class Slice
    {
        public Slice(string data, string centerY, string centerX)
        {
            Data = data;
        }

        public string Data { get; set; }
    }
}
