/*
 * Reads the API endpoint and account from application settings and copies them into
 * BiService.BoingService before each balance query, so BI_PlatformBalance always runs with the
 * configured values.
 */
using System.Web;

namespace BLL
{
    public class Boing
    {
        private static string ApiUrl = System.Configuration.ConfigurationManager.AppSettings["ApiUrl"];
        private static string api_account = System.Configuration.ConfigurationManager.AppSettings["api_account"];
        private static string sign_key = System.Configuration.ConfigurationManager.AppSettings["sign_key"];

        public static void SetParameter()
        {
            BiService.BoingService.api_account = api_account;
            BiService.BoingService.apiUrl = ApiUrl;
        }

        public static string BI_PlatformBalance(string name, string pwd)
        {
            SetParameter();
            return BiService.BoingService.PlatformBalance(name, pwd);
        }
    }
}
