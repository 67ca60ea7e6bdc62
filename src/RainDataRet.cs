namespace Rain
{
    /// <summary>
    /// Result envelope whose payload comes in the "data" object of the reply.
    /// </summary>
    public class RainDataRet : RainRet
    {
        public object Data { get; set; }
    }
}
