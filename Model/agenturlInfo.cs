/*
 * Links one front-end url to an agentid, with its own id.
 */
namespace Model
{
	///<summary>
	///前端域名表
	///</summary>
	public class agenturlInfo
	{
		#region Model

		public int id { get; set; }
		public int agentid { get; set; }
		public string url { get; set; }

		#endregion Model

	}
}
