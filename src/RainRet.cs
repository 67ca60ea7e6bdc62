/*
 * Response envelope for server calls; OK treats a reply as successful when Status is 200 or
 * Success is true.
 */
using Newtonsoft.Json;
namespace Rain
{
    public class RainRet
    {
        public int Status { get; set; }
        public string Msg { get; set; }
        public bool Success { get; set; }
        [JsonIgnoreAttribute]
        public bool OK
        {
            get
            {
                if (Status == 200 || Success) return true;
                return false;
            }
        }
    }
}
