/*
 * Records one balance conversion: who started it and when, a type text, whether it succeeded, the
 * amount, the balance before and after, and a feedback text. Each property only reads or writes
 * its own private field, so no check ties the values together.
 */
using System;

namespace Model
{
	public class ConvertRecord
	{
		#region
		private int _id;
		private string _username;
		/// <summary>
		/// Reads DateTime.MinValue until set.
		/// </summary>
		private DateTime _createtime;
		private string _converttype;
		/// <summary>
		/// Defaults to false, so a record whose IsComplete is never set reads as not successful.
		/// </summary>
		private bool _iscomplete;
		/// <summary>
		/// The three money fields are float, which keeps about seven significant digits; for
		/// example 123456.78f is stored as 123456.78125.
		/// </summary>
		private float _convertmoney;
		private float _oldmoney;
		/// <summary>
		/// Nothing here requires NewMoney to equal OldMoney plus or minus ConvertMoney, because
		/// each field is set on its own.
		/// </summary>
		private float _newmoney;
		private string _converttext;
		/// <summary>
		/// 自增ID
		/// </summary>		
		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}
		/// <summary>
		/// 用户名
		/// </summary>		

		public string UserName
		{
			get
			{
				return _username;
			}
			set
			{
				_username = value;
			}
		}
		/// <summary>
		/// 转换发起时间
		/// </summary>		
		
		public DateTime CreateTime
		{
			get
			{
				return _createtime;
			}
			set
			{
				_createtime = value;
			}
		}
		/// <summary>
		/// 转换类型说明类
		/// </summary>		
		
		public string ConvertType
		{
			get
			{
				return _converttype;
			}
			set
			{
				_converttype = value;
			}
		}
		/// <summary>
		/// 是否成功
		/// </summary>		
		public bool IsComplete
		{
			get
			{
				return _iscomplete;
			}
			set
			{
				_iscomplete = value;
			}
		}
		/// <summary>
		/// 转换金额
		/// </summary>		
		
		public float ConvertMoney
		{
			get
			{
				return _convertmoney;
			}
			set
			{
				_convertmoney = value;
			}
		}
		/// <summary>
		/// 记录旧余额
		/// </summary>		
		public float OldMoney
		{
			get
			{
				return _oldmoney;
			}
			set
			{
				_oldmoney = value;
			}
		}
		/// <summary>
		/// 记录现余额
		/// </summary>		
	
		public float NewMoney
		{
			get
			{
				return _newmoney;
			}
			set
			{
				_newmoney = value;
			}
		}
		/// <summary>
		/// 反馈说明
		/// </summary>		
		
		public string ConvertText
		{
			get
			{
				return _converttext;
			}
			set
			{
				_converttext = value;
			}
		}
		#endregion
	}
}
