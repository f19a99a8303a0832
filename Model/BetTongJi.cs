/*
 * Holds one member's betting summary for a statistics view, with the member, the promoting member,
 * the bet count and three totals, each stored in its own private field behind a plain property.
 */
namespace Model
{
	///<summary>
	///会员详情统计实体类
	///</summary>
	public class BetTongJi
	{
		#region
		/// <summary>
		/// The three totals are strings, not numbers, so any formatting or parsing is done by
		/// whatever fills or reads this row.
		/// </summary>
		private string _sumnetamount;
		private string _sumbetamount;
		private string _sumvalidbetamount;
		/// <summary>
		/// BetCount is the only numeric field and reads 0 until set.
		/// </summary>
		private int _betcount;
		private string _username;
		private string _usernamet;

		/// <summary>
		/// 输赢金额
		/// </summary>		
		public string SumNetAmount
		{
			get { return _sumnetamount; }
			set { _sumnetamount = value; }
		}
		/// <summary>
		/// 投注金额
		/// </summary>		
		public string SumBetAmount
		{
			get { return _sumbetamount; }
			set { _sumbetamount = value; }
		}
		/// <summary>
		/// 有效金额
		/// </summary>		
		public string SumValidBetAmount
		{
			get { return _sumvalidbetamount; }
			set { _sumvalidbetamount = value; }
		}
		/// <summary>
		/// 注单量
		/// </summary>		
		public int BetCount
		{
			get { return _betcount; }
			set { _betcount = value; }
		}
		/// <summary>
		/// 会员
		/// </summary>		
		public string UserName
		{
			get { return _username; }
			set { _username = value; }
		}
		/// <summary>
		/// 推广会员
		/// </summary>		
		public string UserNameT
		{
			get { return _usernamet; }
			set { _usernamet = value; }
		}

		#endregion
	}
}
