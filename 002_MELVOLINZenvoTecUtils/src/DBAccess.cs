/*
 * Wraps one SqlConnection and one SqlDataAdapter whose SelectCommand and UpdateCommand are bound
 * to it. Each database method catches exceptions, keeps the message for getLastError and returns
 * -1 or false. Most methods are self-contained: they open the connection if needed, run one
 * statement and close it in finally. The WithTrans methods expect the caller to have called
 * connectToDatabase and then beginTransaction. They run on the adapter commands that carry that
 * transaction and leave the connection open until commit or rollback closes it. Command text,
 * parameters, timeouts and myTrans live on the instance and each call overwrites them, so one
 * instance runs one statement at a time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace MELVOLIN.ZenvoTec.Utils
{
    public class DBAccess
    {
        /// <summary>
        /// The connection in conn is built from this value once, in the constructor, so assigning
        /// this field later does not change conn.
        /// </summary>
        public string connString;
        /// <summary>
        /// The single connection every method runs on. It is public, so a caller may open or close
        /// it directly; every method checks State before opening or closing.
        /// </summary>
        public SqlConnection conn;
        /// <summary>
        /// SelectCommand serves getDataFromDb, getDataFromDbNoTimeout and the WithTrans reads;
        /// UpdateCommand serves the parameterized and WithTrans writes. Both are reused across
        /// calls, so text, parameters, timeout and transaction set by one call stay until another
        /// call replaces them.
        /// </summary>
        public SqlDataAdapter dataAdapter;
        /// <summary>
        /// doSqlArrayUpdate, UpdateData and GenerateModuleId each replace this with a new command,
        /// so only the latest one is kept.
        /// </summary>
        SqlCommand command;
        /// <summary>
        /// Set both by doSqlArrayUpdate for its own transaction and by beginTransaction for the
        /// caller-driven one; commit and rollback act on whichever was set last.
        /// </summary>
        SqlTransaction myTrans;

        #region 声明変数

        SqlConnectionStringBuilder connStrBuilder = new SqlConnectionStringBuilder();

        /// <summary>
        /// Holds the message of the most recent caught exception. No successful call clears it, so
        /// it can still describe an earlier failure.
        /// </summary>
        string lastError = "";
        /// <summary>
        /// When non-empty, UpdateData writes a DBUPT_LOG row after each statement.
        /// </summary>
        private string m_ModuleName = "";
        /// <summary>
        /// Written into that log row as the typist; it may stay empty.
        /// </summary>
        private string m_TypistID = "";

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 接続設定
        /// </summary>
        /// <param name="strCon">接続情報文字列</param>
        public DBAccess(string strCon)
        {
            connString = strCon;

            // Creating the connection does not open it; the first method that needs it opens it.
            conn = new SqlConnection(connString);
            dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = new SqlCommand();
            dataAdapter.SelectCommand.Connection = conn;

            // An explicit UpdateCommand is created because the parameterized and WithTrans writes
            // execute it directly.
            dataAdapter.UpdateCommand = new SqlCommand();
            dataAdapter.UpdateCommand.Connection = conn;
        }
        #endregion

        #region パブリック関数
        /// <summary>
        /// After this is set to a non-empty name, every later UpdateData call also inserts a log
        /// row; setting an empty string turns logging off again.
        /// </summary>
        public void SetMName(String mname)
        {
            m_ModuleName = mname;
        }

        /// <summary>
        /// Read only when UpdateData writes its log row.
        /// </summary>
        public void SetUser(String tid)
        {
            m_TypistID = tid;
        }

        /// <summary>
        /// Dbからデータを取得
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int getDataFromDb(string sql, DataTable dt)
        {
            try
            {
                // Opening here means the finally block closes the connection afterwards, on
                // success and on failure alike.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                dataAdapter.SelectCommand.CommandText = sql;
                dataAdapter.SelectCommand.Connection = conn;
                // Fill appends to dt and returns the number of rows it added, so rows already in
                // dt are kept. A result of -1 comes only from the catch and is never a row count.
                return dataAdapter.Fill(dt);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                // This close also ends any transaction begun on this connection with
                // beginTransaction. This method is therefore not for use between beginTransaction
                // and commit or rollback; the WithTrans variants are.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Dbからデータを取得(タイムアウト無制限)
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int getDataFromDbNoTimeout(string sql, DataTable dt)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                // Zero means no time limit. The setting stays on the shared SelectCommand, so
                // every later read through this instance, including getDataFromDb, also runs
                // without a limit.
                dataAdapter.SelectCommand.CommandTimeout = 0;
                dataAdapter.SelectCommand.CommandText = sql;
                dataAdapter.SelectCommand.Connection = conn;
                return dataAdapter.Fill(dt);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        public int doSqlArrayUpdate(string sqlArray)
        {
            // The whole string runs as one command, so several statements in the text go as one
            // batch and are committed or rolled back together.
            command = new SqlCommand(sqlArray, conn);

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                //trans
                myTrans = conn.BeginTransaction();
                // A command on a connection with a pending local transaction must name that
                // transaction, or ExecuteNonQuery throws.
                command.Transaction = myTrans;

                // The affected-row count is returned only after Commit succeeds; a failure in
                // either step goes to the catch.
                int result = command.ExecuteNonQuery();
                myTrans.Commit();

                return result;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                Console.WriteLine("Commit Exception Type: {0}", e.GetType());
                Console.WriteLine("  Message: {0}", e.Message);

                // Rollback is guarded because it can fail as well, for example when Open threw and
                // no transaction was started here. Either way the method writes the details to the
                // console and returns -1.
                try
                {
                    myTrans.Rollback();
                }
                catch (Exception ex2)
                {
                    lastError = e.Message;
                    Console.WriteLine("Rollback Exception Type: {0}", ex2.GetType());
                    Console.WriteLine("  Message: {0}", ex2.Message);
                }
                return -1;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        public int UpdateData(string sql)
        {
            command = new SqlCommand(sql, conn);

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Runs with no transaction, so this statement is applied on its own before the log
                // step.
                int result = command.ExecuteNonQuery();

                // 更新ログ
                if (m_ModuleName != "")
                {
                    // The log row stores the module name, the typist, the executed SQL text and a
                    // MMddHHmmss timestamp, which carries no year. The insert runs after the
                    // update and outside any transaction, so if it fails the method returns -1
                    // even though the update has already been applied.
                    SqlCommand cmd = new SqlCommand("Insert DBUPT_LOG values(@moduleName,@typistID,@sql,@time)", conn);
                    cmd.Parameters.AddWithValue("@moduleName", m_ModuleName ?? "");
                    cmd.Parameters.AddWithValue("@typistID", m_TypistID ?? "");
                    cmd.Parameters.AddWithValue("@sql", sql);
                    cmd.Parameters.AddWithValue("@time", System.DateTime.Now.ToString("MMddHHmmss"));
                    cmd.ExecuteNonQuery();
                }

                return result;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 根据参数创建语句
        /// </summary>
        /// <param name="sql">语句</param>
        /// <param name="parameterCollection">参数</param>
        /// <returns></returns>
        public int UpdateDataWithParameters(string sql, List<SqlParameter> parameterCollection)
        {
            try
            {
                // The caller's SqlParameter objects are moved onto the shared UpdateCommand, after
                // any left from an earlier call are removed.
                SqlParameterCollection sqlParameters = dataAdapter.UpdateCommand.Parameters;
                if (sqlParameters.Count > 0)
                {
                    sqlParameters.Clear();
                }
                foreach (SqlParameter para in parameterCollection)
                {
                    sqlParameters.Add(para);
                }
                dataAdapter.UpdateCommand.CommandText = sql;
                if (conn.State != ConnectionState.Open) conn.Open();
                return dataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                // The parameters are detached here because a SqlParameter can belong to only one
                // parameter collection. Without this, the caller could not add the same objects to
                // another command.
                dataAdapter.UpdateCommand.Parameters.Clear();
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// モジュールID取得のためのメソッド。
        /// Direct ModuleIDの理由で、DreectedDB用特にここで定義する
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int GenerateModuleId(string sql)
        {
            command = new SqlCommand(sql, conn);

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                // Only the first row's first column is read. NULL gives 1, an int value is
                // returned as it is, and a result with no rows gives 0.
                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    if (dr[0] is System.DBNull)
                    {
                        dr.Close();
                        return 1;
                    }
                    else
                    {
                        // The cast needs the column to arrive as an int. Any other type, such as
                        // bigint, throws, and the method returns -1.
                        int num = (int)dr[0];
                        dr.Close();
                        return num;
                    }
                }
                dr.Close();
                return 0;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }
        }

        public string getLastError()
        {
            return lastError;
        }


        /// <summary>
        /// Must be called before beginTransaction, because BeginTransaction needs an open
        /// connection. The WithTrans methods then reuse the connection left open here.
        /// </summary>
        public bool connectToDatabase()
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }

                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// commit and rollback also call this, and they ignore its result.
        /// </summary>
        public bool disConnectToDatabase()
        {
            try
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        public bool beginTransaction()
        {
            try
            {
                // ReadUncommitted lets reads in this transaction see rows that other transactions
                // have not committed. Attaching the transaction to both adapter commands lets the
                // WithTrans methods run inside it without naming it.
                myTrans = conn.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
                dataAdapter.SelectCommand.Transaction = myTrans;
                dataAdapter.UpdateCommand.Transaction = myTrans;
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        public bool commit()
        {
            try
            {
                // The connection is closed only after Commit succeeds. If Commit throws, the catch
                // returns false and the connection stays open.
                myTrans.Commit();
                disConnectToDatabase();
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        public bool rollback()
        {
            try
            {
                // As in commit, the connection is closed only when Rollback succeeds.
                myTrans.Rollback();
                disConnectToDatabase();
                return true;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return false;
            }
        }

        public int UpdateDataWithTrans(string sql)
        {
            try
            {
                // This zero timeout persists on the shared UpdateCommand, so later parameterized
                // writes through this instance also run without a limit.
                dataAdapter.UpdateCommand.CommandTimeout = 0;
                dataAdapter.UpdateCommand.CommandText = sql;
                // This method does not open the connection. Without an earlier connectToDatabase
                // call, ExecuteNonQuery throws and -1 is returned.
                return dataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
        }

        public int UpdateDataWithParametersWithTrans(string sql, List<SqlParameter> parameterCollection)
        {
            try
            {
                // Swaps in the parameters as UpdateDataWithParameters does, but nothing detaches
                // them afterwards. The same SqlParameter objects cannot be added to another
                // collection until the next swap clears them.
                SqlParameterCollection sqlParameters = dataAdapter.UpdateCommand.Parameters;
                if (sqlParameters.Count > 0)
                {
                    sqlParameters.Clear();
                }
                foreach (SqlParameter para in parameterCollection)
                {
                    sqlParameters.Add(para);
                }
                dataAdapter.UpdateCommand.CommandText = sql;
                return dataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
        }

        public int getDataFromDbWithTrans(string sql, DataTable dt)
        {
            try
            {
                dataAdapter.SelectCommand.CommandText = sql;
                // The connection is already open, so Fill leaves it open and the transaction stays
                // alive for the next call.
                return dataAdapter.Fill(dt);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
        }

        public int GenerateModuleIdWithTrans(string sql)
        {
            SqlDataReader dr = null;
            try
            {
                dataAdapter.SelectCommand.CommandText = sql;
                // The reader must be closed before another command runs on this connection; the
                // finally below closes it even when reading throws.
                dr = dataAdapter.SelectCommand.ExecuteReader();
                while (dr.Read())
                {
                    if (dr[0] is System.DBNull)
                    {
                        dr.Close();
                        return 1;
                    }
                    else
                    {
                        int num = (int)dr[0];
                        dr.Close();
                        return num;
                    }
                }
                dr.Close();
                return 0;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                return -1;
            }
            finally
            {
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }
        }
        #endregion
    }
}
