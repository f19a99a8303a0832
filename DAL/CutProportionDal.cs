/*
 * Maintains the cutproportion table, rate rows keyed by id and grouped by usertype, each with one
 * rate per game family and an is_default flag. Adding or updating a row marked as default first
 * clears the flag on every row of its usertype, so the written row becomes that usertype's
 * default. Reads take a condition built by the caller.
 */
using Model;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace DAL
{
    public class CutProportionDal
    {
        /// <summary>
        /// wherestr is appended after WHERE as given, with its values bound through spm; an empty
        /// string reads the whole table. spm goes straight to Helper, which reads its Length, so it
        /// has to be an array, empty when there is nothing to bind.
        /// </summary>
        public DataTable SelectAllWhere( string wherestr, SqlParameter[] spm)
        {
            string sql = "select * from cutproportion ";
            if (wherestr != "")
            {
                sql += " where " + wherestr;
            }
            return Helper.Read_All_Data(sql, spm);
        }
        public bool AddCut(cutproportion ui1)
        {
            // Clearing first leaves the inserted row as the only default of its usertype; when
            // Is_default is false, other rows keep their flags.
            if (ui1.Is_default)
            {
                string sqldefault = "update cutproportion set is_default=0 where usertype =@usertype  ";
                SqlParameter[] spm = new SqlParameter[] { 
                    new SqlParameter("@usertype", ui1.usertype), 
                };
                Helper.Execute_Data(sqldefault, spm);

            }
            // There is no column list, so the values follow the table's column order, with grade
            // first and the default flag last.
            string sql = "insert into cutproportion values(@grade,@fs_sixlottery,@fs_live,@fs_game,@fs_lottery,@fs_fish,@fs_chess,@fs_sport,@usertype,@fstype,@isdefault)";
            SqlParameter[] param = new SqlParameter[] { 
                    new SqlParameter("@usertype", ui1.usertype), 
                    new SqlParameter("@grade", ui1.grade), 
                    new SqlParameter("@fs_sixlottery", ui1.fs_sixlottery), 
                    new SqlParameter("@fs_live", ui1.fs_live), 
                    new SqlParameter("@fs_game", ui1.fs_game), 
                    new SqlParameter("@fs_lottery", ui1.fs_lottery), 
                    new SqlParameter("@fs_fish", ui1.fs_fish), 
                    new SqlParameter("@fs_chess", ui1.fs_chess), 
                    new SqlParameter("@fs_sport", ui1.fs_sport), 
                    new SqlParameter("@fstype", ui1.fstype), 
                    new SqlParameter("@isdefault", ui1.Is_default),
                };
            return Helper.Execute_Data(sql, param);
        }
        public bool UpdateCut(cutproportion ui1)
        {
            // The reset also hits the row being updated; the update below then sets that row's
            // flag again from Is_default.
            if (ui1.Is_default)
            {
                string sqldefault = "update cutproportion set is_default=0 where usertype =@usertype  ";
                SqlParameter[] spm = new SqlParameter[] { 
                    new SqlParameter("@usertype", ui1.usertype), 
                };
                Helper.Execute_Data(sqldefault, spm);

            }

            // Every column, usertype included, is overwritten; false comes back when no row has
            // this id.
            string sql = "update cutproportion set usertype=@usertype, grade = @grade ,fs_sixlottery=@fs_sixlottery,fs_live=@fs_live,fs_game=@fs_game,fs_lottery=@fs_lottery,fs_fish=@fs_fish,fs_chess=@fs_chess,fs_sport=@fs_sport,fstype=@fstype,Is_default=@isdefault where id=@id";
            SqlParameter[] param = new SqlParameter[] { 
                    new SqlParameter("@usertype", ui1.usertype), 
                    new SqlParameter("@grade", ui1.grade), 
                    new SqlParameter("@fs_sixlottery", ui1.fs_sixlottery), 
                    new SqlParameter("@fs_live", ui1.fs_live), 
                    new SqlParameter("@fs_game", ui1.fs_game), 
                    new SqlParameter("@fs_lottery", ui1.fs_lottery), 
                    new SqlParameter("@fs_fish", ui1.fs_fish), 
                    new SqlParameter("@fs_chess", ui1.fs_chess), 
                    new SqlParameter("@fs_sport", ui1.fs_sport), 
                    new SqlParameter("@fstype", ui1.fstype), 
                    new SqlParameter("@isdefault", ui1.Is_default),
                    new SqlParameter("@id", ui1.id),
                };
            return Helper.Execute_Data(sql, param);
        }
        public bool DeleteCut(int id)
        {
            // Returns false when no row has this id.
            string sql = "delete cutproportion where id = @id";
            SqlParameter[] param = new SqlParameter[] { 
                    new SqlParameter("@id", id),
                };
            return Helper.Execute_Data(sql, param);
        }
    }
}
