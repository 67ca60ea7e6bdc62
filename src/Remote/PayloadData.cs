namespace Rain.Remote
{
    /// <summary>
    /// The status code and reason carried by a close frame.
    /// </summary>
    internal class PayloadData
    {
        public static readonly PayloadData Empty = new PayloadData((ushort)CloseStatusCode.NoStatus, null);

        public PayloadData(ushort code, string reason)
        {
            Code = code;
            Reason = reason;
        }

        public ushort Code { get; private set; }
        public string Reason { get; private set; }
    }
}
