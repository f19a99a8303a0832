/*
 * Keeps one log entry with an id, content text, time and short category. The nested LogType enum
 * names the categories, but Types is a short, so storing one needs a cast, for example
 * (short)Log.LogType.后台登陆退出 gives 7.
 */
using System;

namespace MODEL
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class Log
    {
        #region 参数
        private int id;
        /// <summary>
        /// 主键ID
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string logcontent;
        /// <summary>
        /// 日志内容
        /// </summary>
        public string Logcontent
        {
            get { return logcontent; }
            set { logcontent = value; }
        }
        private DateTime updatetime;
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Updatetime
        {
            get { return updatetime; }
            set { updatetime = value; }
        }
        /// <summary>
        /// Reads 0 until set.
        /// </summary>
        private short types;
        /// <summary>
        /// 日志分类
        /// </summary>
        public short Types
        {
            get { return types; }
            set { types = value; }
        }
        #endregion  参数
        #region 枚举
        /// <summary>
        /// The members are numbered 1 to 7 explicitly, so no member matches the 0 that an unset
        /// Types holds.
        /// </summary>
        public enum LogType
        {
            会员帐号操作 = 1,
            会员真人相关 = 2,
            会员财务相关 = 3,
            后台财务相关 = 4,
            后台操作会员 = 5,
            后台真人相关 = 6,
            后台登陆退出 = 7
        }
        #endregion
    }

}
