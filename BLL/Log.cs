/*
 * Passes a message and its MODEL.Log.LogType straight to DAL.Log.add_log and returns its result.
 */
namespace BLL
{
    public class Log
    {
        public static bool add_log(string str, MODEL.Log.LogType t)
        {
            return DAL.Log.add_log(str, t);
        }
    }
}
