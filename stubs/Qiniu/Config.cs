// Stands in for Qiniu.Conf.Config of the Qiniu upload SDK, which no registry serves.
using System.Configuration;

namespace Qiniu.Conf
{
    public static class Config
    {
        /// <summary>
        /// The host that IOClient posts files to. Init takes the UP_HOST app setting when one is
        /// given, so a run can point uploads at another host.
        /// </summary>
        public static string UP_HOST = "http://up.static.example";

        public static void Init()
        {
            string host = ConfigurationManager.AppSettings["UP_HOST"];
            if (!string.IsNullOrEmpty(host))
            {
                UP_HOST = host;
            }
        }
    }
}
