/*
 * Maintains lowercutproportion, per-user rate rows with one value per game family and an fs_type.
 * Rows are added, updated and deleted by username, and reads take a condition built by the caller.
 */
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class lowercutproportionDal
    {
        public DataTable GetAllWhere(string @where, SqlParameter[] spm)
        {
            string sql = "select * from lowercutproportion ";
            // A null, empty or blank condition reads the whole table; spm is still passed to
            // Helper, which reads its Length.
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql += " where " + where;
            }
            return Helper.Read_All_Data(sql, spm);
        }
        public bool AddCut(lowercutproportion ui)
        {
            // Columns are named here, so the table's column order does not matter, and id is not
            // supplied.
            string sql = "insert into lowercutproportion(fs_live,fs_game,fs_fish,fs_sport,fs_chess,fs_lottery,fs_sixlottery,fs_type,username) values(@fs_live,@fs_game,@fs_fish,@fs_sport,@fs_chess,@fs_lottery,@fs_sixlottery,@fs_type,@username) ";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@fs_live",ui.fs_live),
                new SqlParameter("@fs_game",ui.fs_game),
                new SqlParameter("@fs_fish",ui.fs_fish),
                new SqlParameter("@fs_sport",ui.fs_sport),
                new SqlParameter("@fs_chess",ui.fs_chess),
                new SqlParameter("@fs_lottery",ui.fs_lottery),
                new SqlParameter("@fs_sixlottery",ui.fs_sixlottery),
                new SqlParameter("@fs_type",ui.fs_type),
                new SqlParameter("@username",ui.username)
            };
            return Helper.Execute_Data(sql, param);
        }
        public bool UpCut(lowercutproportion ui)
        {
            // Every row of the username is updated, not just the newest. @fs_type is bound but not
            // written, so fs_type keeps its value.
            string sql = "update lowercutproportion set fs_live=@fs_live,fs_game=@fs_game,fs_fish=@fs_fish,fs_sport=@fs_sport, fs_chess=@fs_chess,fs_lottery=@fs_lottery,fs_sixlottery=@fs_sixlottery where username= @username ";
            SqlParameter[] param = new SqlParameter[]{
                new SqlParameter("@fs_live",ui.fs_live),
                new SqlParameter("@fs_game",ui.fs_game),
                new SqlParameter("@fs_fish",ui.fs_fish),
                new SqlParameter("@fs_sport",ui.fs_sport),
                new SqlParameter("@fs_chess",ui.fs_chess),
                new SqlParameter("@fs_lottery",ui.fs_lottery),
                new SqlParameter("@fs_sixlottery",ui.fs_sixlottery),
                new SqlParameter("@fs_type",ui.fs_type),
                new SqlParameter("@username",ui.username)
            };
            return Helper.Execute_Data(sql, param);
        }
        /// <summary>
        /// Deletes the newest rate row of the user, the one AddCut wrote last.
        /// </summary>
        public bool DelCut(string username)
        {
            // When the user has no rows, max(id) is null, nothing matches and false comes back.
            string sql = "delete from lowercutproportion where id=(select max(id) from lowercutproportion where username=@username)";
            return Helper.Execute_Data(sql, new SqlParameter("@username", username));
        }
    }
}
