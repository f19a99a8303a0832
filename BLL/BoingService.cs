using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace BiService
{
    /// <summary>
    /// Client of the BI game platform: asks it for a player's balance and hands its answer on as text.
    /// </summary>
    public class BoingService
    {
        public static string apiUrl;
        public static string api_account;

        public static string PlatformBalance(string name, string pwd)
        {
            using (WebClient client = new WebClient())
            {
                NameValueCollection form = new NameValueCollection
                {
                    { "api_account", api_account },
                    { "username", name },
                    { "password", pwd }
                };
                return Encoding.UTF8.GetString(client.UploadValues(apiUrl, form));
            }
        }
    }
}
