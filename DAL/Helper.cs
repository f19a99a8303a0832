/*
 * Runs SQL against the database named by the connstr connection string. Each call opens and
 * disposes its own connection, so nothing is shared between calls beyond the cached string.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace DAL
{
    public class Helper
    {
        /// <summary>
        /// Read once by the static constructor; a missing connstr entry makes the first use of
        /// Helper fail.
        /// </summary>
        private static string connstr;
        static Helper()
        {
            connstr = ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
        }

        public static bool Execute_Data(string sql, params SqlParameter[] par)
        {
            using (SqlConnection cte = new SqlConnection(connstr))
            {
                //打开数据库
                cte.Open();
                //sql
                SqlCommand cmm = new SqlCommand(sql, cte);
                if (par.Length > 0)
                {
                    cmm.Parameters.AddRange(par);
                }
                // True only when the statement reports at least one affected row, so an update
                // that matches nothing returns false.
                return (cmm.ExecuteNonQuery() > 0);
            }
        }

        /// <summary>
        /// Runs unparameterized SQL with a timeout in seconds chosen by the caller, and returns an
        /// empty table rather than null when there are no rows. A SqlException is rethrown as a
        /// plain Exception that carries only its message.
        /// </summary>
        public static DataTable GetDataTable(string sql, int commTime)
        {
            using (SqlConnection conn = new SqlConnection(connstr))
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                try
                {
                    conn.Open();
                    SqlDataAdapter sda = new SqlDataAdapter();
                    sda.SelectCommand = new SqlCommand(sql, conn){CommandTimeout = commTime};
                    sda.Fill(dt);
                }
                catch (SqlException ex)
                {
                    throw new Exception(ex.Message);
                }
                return dt;
            }
        }

        public static DataTable Read_All_Data(string sql, params SqlParameter[] par)
        {
            using (SqlConnection cte = new SqlConnection(connstr))
            {
                cte.Open();
                //sql
                SqlCommand cmm = new SqlCommand(sql, cte);
                //参数绑定
                if (par.Length > 0)
                {
                    cmm.Parameters.AddRange(par);
                    // The 120-second timeout is set only when parameters are passed; plain SQL
                    // keeps the default.
                    cmm.CommandTimeout = 120;
                }
                //执行语句
                SqlDataReader sdr = cmm.ExecuteReader();
                //装载到datatable里面
                DataTable dt = new DataTable();
                dt.Load(sdr);
                //关闭对象
                sdr.Close();sdr.Dispose();

                // Zero rows give null, so callers test for null, while aggregate queries always
                // return a row and never reach this branch.
                if (dt.Rows.Count > 0 && dt!=null)
                {
                    return dt;
                }
                else
                {
                    return null;
                }
            }
        }


    }
}
