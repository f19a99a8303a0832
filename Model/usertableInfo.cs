using System;

namespace Model
{
    /// <summary>
    /// 用户表
    /// </summary>
    public class usertableInfo
    {
        /// <summary>
        /// One member or agent account; Is_agent tells which.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 注册域名
        /// </summary>
        public string regwebsite { get; set; }
        /// <summary>
        /// 是否可以创建下级代理
        /// </summary>
        public bool addagent { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public int Mymoney { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Myname { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string Myphone { get; set; }
        /// <summary>
        /// 银行名称
        /// </summary>
        public string Mybankname { get; set; }
        /// <summary>
        /// 银行卡号
        /// </summary>
        public string Mybanknum { get; set; }
        /// <summary>
        /// 银行地址
        /// </summary>
        public string Mybankaddress { get; set; }
        /// <summary>
        /// 取款密码
        /// </summary>
        public string Myoutmoneypassword { get; set; }
        /// <summary>
        /// 注册地址
        /// </summary>
        public string Regaddress { get; set; }
        /// <summary>
        /// 注册ip
        /// </summary>
        public string Regip { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime Regdatetime { get; set; }
        /// <summary>
        /// 登录地址
        /// </summary>
        public string Loginaddress { get; set; }
        /// <summary>
        /// 登录ip
        /// </summary>
        public string Loginip { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime Logindatetime { get; set; }
        /// <summary>
        /// 登录次数
        /// </summary>
        public int Logincount { get; set; }
        /// <summary>
        /// 是否在线：1在线，0不在线
        /// </summary>
        public Int16 Online { get; set; }
        /// <summary>
        /// 上次在线时间
        /// </summary>
        public DateTime Lastonlinedatetime { get; set; }
        /// <summary>
        /// 是否停用
        /// </summary>
        public bool Is_stop { get; set; }

        /// <summary>
        /// 是否代理
        /// </summary>
        public bool Is_agent { get; set; }
        /// <summary>
        /// 代理ID
        /// </summary>
        public int Agentid { get; set; }
        /// <summary>
        /// 是否黑名单
        /// </summary>
        public bool is_blacklist { get; set; }
        /// <summary>
        /// 游戏密码
        /// </summary>
        public string gamepassword { get; set; }
        /// <summary>
        /// 展开下级(yes/no)
        /// </summary>
        public string agentset { get; set; }

        /// <summary>
        /// 关联自增 gradetable表的id字段
        /// </summary>
        public int ptgradeid { get; set; }

        /// <summary>
        /// 关联自增 IsAgency_fengshui 表的id字段
        /// </summary>
        public int agentgradeid { get; set; }
        /// <summary>
        /// 代理余额
        /// </summary>
        public int agent_balance { get; set; }

        #region 枚举

        /// <summary>
        /// 上分
        /// </summary>
        public enum Money_Jia_Jian
        {
            Jia = 1,
            Jian = 0
        }
        #endregion
    }
}
