/*
 * Holds one rate row: a grade label, seven decimal rates (one per fs_ category), a usertype code,
 * an fstype code and a default flag. Each property only sets or gets its own private field, so
 * nothing here checks that the codes are 1 or 2 or that the rates fall within any range.
 */
namespace Model
{
	///<summary>
	///代理洗码系数比例表
	///</summary>
	public class cutproportion
	{
		#region Model
		private int _id;
		private string _grade;
		/// <summary>
		/// How these seven rates are read depends on fstype in the same row, so a value only has
		/// meaning together with that code.
		/// </summary>
		private decimal _fs_sixlottery;
		private decimal _fs_live;
		private decimal _fs_game;
		private decimal _fs_sport;
		private decimal _fs_lottery;
		private decimal _fs_fish;
		private decimal _fs_chess;
		/// <summary>
		/// Both codes are plain ints that start at 0, which is neither of the documented values 1
		/// or 2, so a row built without setting them matches neither case.
		/// </summary>
		private int _usertype;
		private int _fstype;
		/// <summary>
		/// Reads false until set, so a new row is not the default unless marked.
		/// </summary>
		private bool _is_default;
		public int id
		{
			set { _id = value; }
			get { return _id; }
		}
		public string grade
		{
			set { _grade = value; }
			get { return _grade; }
		}
		public decimal fs_sixlottery
		{
			set { _fs_sixlottery = value; }
			get { return _fs_sixlottery; }
		}
		public decimal fs_live
		{
			set { _fs_live = value; }
			get { return _fs_live; }
		}
		public decimal fs_game
		{
			set { _fs_game = value; }
			get { return _fs_game; }
		}
		public decimal fs_sport
		{
			set { _fs_sport = value; }
			get { return _fs_sport; }
		}
		public decimal fs_lottery
		{
			set { _fs_lottery = value; }
			get { return _fs_lottery; }
		}
		public decimal fs_fish
		{
			set { _fs_fish = value; }
			get { return _fs_fish; }
		}
		public decimal fs_chess
		{
			set { _fs_chess = value; }
			get { return _fs_chess; }
		}
		/// <summary>
		/// 1代表代理类型，2代表会员类型
		/// </summary>		
		public int usertype
		{
			set { _usertype = value; }
			get { return _usertype; }
		}
		/// <summary>
		/// 1-表示百分比，如果是2-表示固定收取的金额
		/// </summary>		
		public int fstype
		{
			set { _fstype = value; }
			get { return _fstype; }
		}
		/// <summary>
		/// 是否为默认系数
		/// </summary>		
		public bool Is_default
		{
			set { _is_default = value; }
			get { return _is_default; }
		}
		#endregion Model

	}
}
