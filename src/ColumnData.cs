namespace Rain
{
    /// <summary>
    /// One column of the result chart: its label, its count and the drawn height that
    /// ColumnControl.ShowData works out.
    /// </summary>
    public class ColumnData
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double HeightScale { get; set; }
    }
}
