/*
 * Holds one user's totals row: username, myname, a bet count kept as a string, then three groups
 * of seven decimal sums (bet, win and valid). Each group uses the same prefixes zr, cp, dz, ty,
 * qp, by and lhc, so the sum for one prefix lines up across the three groups. A ptgradeid closes
 * the row. Each property only sets or gets its own private field.
 */
namespace Model
{
	public class fsList
	{
		#region 
		private string _username;
		private string _myname;
		/// <summary>
		/// Kept as a string, unlike the int BetCount of BetTongJi, so it must be parsed before any
		/// arithmetic.
		/// </summary>
		private string _betcount;
		/// <summary>
		/// Bet sums by prefix; decimal keeps money exact in base ten, so for example 0.1m + 0.2m
		/// equals 0.3m with no binary rounding when rows are added up.
		/// </summary>
		private decimal _zrbetsum;
		private decimal _cpbetsum;
		private decimal _dzbetsum;
		private decimal _tybetsum;
		private decimal _qpbetsum;
		private decimal _bybetsum;
		private decimal _lhcbetsum;
		/// <summary>
		/// Win sums by prefix, in the same order as the bet sums above.
		/// </summary>
		private decimal _zrwinsum;
		private decimal _cpwinsum;
		private decimal _dzwinsum;
		private decimal _tywinsum;
		private decimal _qpwinsum;
		private decimal _bywinsum;
		private decimal _lhcwinsum;
		/// <summary>
		/// Valid sums by prefix, in the same order again; all 21 sums read 0 until set.
		/// </summary>
		private decimal _zrvalisum;
		private decimal _cpvalisum;
		private decimal _dzvalisum;
		private decimal _tyvalisum;
		private decimal _qpvalisum;
		private decimal _byvalisum;
		private decimal _lhcvalisum;
		/// <summary>
		/// Shares its name and int type with usertableInfo.ptgradeid, which is documented there as
		/// the gradetable id; it reads 0 until set.
		/// </summary>
		private int _ptgradeid;
		
		public string username
		{
			set { _username = value; }
			get { return _username; }
		}
		
		public string myname
		{
			set { _myname = value; }
			get { return _myname; }
		}
		public string betcount
		{
			set { _betcount = value; }
			get { return _betcount; }
		}
		public decimal zrbetsum
		{
			set { _zrbetsum = value; }
			get { return _zrbetsum; }
		}
		public decimal cpbetsum
		{
			set { _cpbetsum = value; }
			get { return _cpbetsum; }
		}
		public decimal dzbetsum
		{
			set { _dzbetsum = value; }
			get { return _dzbetsum; }
		}
		public decimal tybetsum
		{
			set { _tybetsum = value; }
			get { return _tybetsum; }
		}
		public decimal qpbetsum
		{
			set { _qpbetsum = value; }
			get { return _qpbetsum; }
		}
		public decimal bybetsum
		{
			set { _bybetsum = value; }
			get { return _bybetsum; }
		}
		
		public decimal lhcbetsum
		{
			set { _lhcbetsum = value; }
			get { return _lhcbetsum; }
		}
		public decimal zrwinsum
		{
			set { _zrwinsum = value; }
			get { return _zrwinsum; }
		}
		public decimal cpwinsum
		{
			set { _cpwinsum = value; }
			get { return _cpwinsum; }
		}
		public decimal dzwinsum
		{
			set { _dzwinsum = value; }
			get { return _dzwinsum; }
		}
		public decimal tywinsum
		{
			set { _tywinsum = value; }
			get { return _tywinsum; }
		}
		public decimal qpwinsum
		{
			set { _qpwinsum = value; }
			get { return _qpwinsum; }
		}
		public decimal bywinsum
		{
			set { _bywinsum = value; }
			get { return _bywinsum; }
		}
		public decimal lhcwinsum
		{
			set { _lhcwinsum = value; }
			get { return _lhcwinsum; }
		}
		public decimal zrvalisum
		{
			set { _zrvalisum = value; }
			get { return _zrvalisum; }
		}
		public decimal cpvalisum
		{
			set { _cpvalisum = value; }
			get { return _cpvalisum; }
		}
		public decimal dzvalisum
		{
			set { _dzvalisum = value; }
			get { return _dzvalisum; }
		}
	
		public decimal tyvalisum
		{
			set { _tyvalisum = value; }
			get { return _tyvalisum; }
		}
	
		public decimal qpvalisum
		{
			set { _qpvalisum = value; }
			get { return _qpvalisum; }
		}
		public decimal byvalisum
		{
			set { _byvalisum = value; }
			get { return _byvalisum; }
		}
		public decimal lhcvalisum
		{
			set { _lhcvalisum = value; }
			get { return _lhcvalisum; }
		}
		public int ptgradeid
		{
			set { _ptgradeid = value; }
			get { return _ptgradeid; }
		}

        #endregion
    }
}
