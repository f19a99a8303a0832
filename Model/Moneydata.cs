using System;

namespace Model
{
    /// <summary>
    /// 实体类
    /// </summary>
    public class Moneydata
    {
        #region  参数
        /// <summary>
        /// 主键ID
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 用户名，对应matetable的Username
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public int Moneynum { get; set; }
        /// <summary>
        /// 订单类型
        /// </summary>
        public short Moneytype { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string Billno { get; set; }
        /// <summary>
        /// 订单状态
        /// 线上汇款的时候，未成功为0，成功2
        /// 线上提款的时候 未成功 初始状态为0，审核通过***-1审核失败为2
        /// 优惠一直为2
        /// </summary>
        public short Moneystatus { get; set; }
        /// <summary>
        /// 订单时间，存的时候
        /// </summary>
        public DateTime Inputtime { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Beizhu { get; set; }
        #endregion
        #region 枚举

        /// <summary>
        /// Numeric values are what Moneytype stores; changing them would reinterpret existing
        /// orders.
        /// </summary>
        public enum MoneyType
        {
            /// <summary>
            /// Moneynum is an int, so amounts carry no fractional part.
            /// </summary>
            线上存款 = 1,
            线上汇款 = 2,
            线上取款 = 3,
            游戏返水 = 4,
            优惠活动 = 5,
            其它情况 = 6,
            抢红包 = 7
        }
        #endregion
    }
}
