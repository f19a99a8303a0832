/*
 * Holds one user's own rate row keyed by username: the same seven fs_ decimal rates as
 * cutproportion, plus an fs_type code and an is_open flag. It has no grade, usertype or default
 * flag, and each property only sets or gets its own private field.
 */
namespace Model
{
	public class lowercutproportion
	{
		#region
		private int _id;
		private decimal _fs_live;
		private decimal _fs_game;
		private decimal _fs_fish;
		private decimal _fs_sport;
		private decimal _fs_chess;
		private decimal _fs_lottery;
		private decimal _fs_sixlottery;
		/// <summary>
		/// This row is tied to one username, where cutproportion rows carry a grade label instead.
		/// </summary>
		private string _username;
		/// <summary>
		/// A plain int starting at 0, spelled fs_type here but fstype in cutproportion, so code
		/// that maps between the two must use each name as it stands.
		/// </summary>
		private int _fs_type;
		/// <summary>
		/// Reads false until set, so a new row is not open unless this is assigned.
		/// </summary>
		private bool _is_open;
		public int id
		{
			set { _id = value; }
			get { return _id; }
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
		
		public decimal fs_fish
		{
			set { _fs_fish = value; }
			get { return _fs_fish; }
		}
		
		public decimal fs_sport
		{
			set { _fs_sport = value; }
			get { return _fs_sport; }
		}
		
		public decimal fs_chess
		{
			set { _fs_chess = value; }
			get { return _fs_chess; }
		}
		
		public decimal fs_lottery
		{
			set { _fs_lottery = value; }
			get { return _fs_lottery; }
		}
	
		public decimal fs_sixlottery
		{
			set { _fs_sixlottery = value; }
			get { return _fs_sixlottery; }
		}
	
		public string username
		{
			set { _username = value; }
			get { return _username; }
		}
		
		public int fs_type
		{
			set { _fs_type = value; }
			get { return _fs_type; }
		}
		public bool is_open
		{
			set { _is_open = value; }
			get { return _is_open; }
		}

        #endregion
    }
}
