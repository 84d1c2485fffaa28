/*
 * Wraps one ODBC connection that runs batches of SQL statements and reads model and model-log rows
 * into plain structs. A constructor or Connect opens the connection and first closes any previous
 * one. ConnectInner then switches drivers whose name starts with "myodbc" to ANSI mode, so the
 * double-quoted identifiers in the queries are read as names. Run records each statement's outcome
 * in a DBResult instead of throwing. ListModels and ListModelLog let database exceptions escape
 * and map NULL columns to zero or empty strings. Every command here runs on the shared _connection
 * field.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using System.Data;
using System.Globalization;

namespace RISE.Database
{
    public class CDBCommand
    {
        /// <summary>
        /// Null before any connect and again after Disconnect.
        /// </summary>
        private OdbcConnection _connection;
        
        public OdbcConnection Connection
        {
            get { return _connection; }
        }
        
        public bool Connected
        {
            get { return _connection != null && _connection.State == ConnectionState.Open; }
        }

        /// <summary>
        /// Only the values are run, in the dictionary's enumeration order, and the keys are
        /// ignored; a failing statement does not stop the remaining ones, and an empty dictionary
        /// yields an empty list.
        /// </summary>
        public List<DBResult> Run(Dictionary<string, string> sqlCodePage)
        {
            var ret = new List<DBResult>();
            foreach (var pair in sqlCodePage)
            {
                ret.Add(Run(pair.Value));
            }
            return ret;
        }

        /// <summary>
        /// One result per statement in array order; a failure is recorded and the loop goes on.
        /// </summary>
        public List<DBResult> Run(string[] sqlCodePage)
        {
            var ret = new List<DBResult>();
            foreach (var sqlCommand in sqlCodePage)
            {
                ret.Add(Run(sqlCommand));
            }
            return ret;
        }

        /// <summary>
        /// Any exception is caught and turned into commandOK false with its message, including the
        /// one raised when no connection is set, so this never throws for a bad statement; Dispose
        /// runs on both paths because it sits after the try.
        /// </summary>
        public DBResult Run(string sqlCommand)
        {
            var ret = new DBResult();
            var command = new OdbcCommand(sqlCommand);
            command.Connection = _connection;
            try
            {
                command.ExecuteNonQuery();
                ret.commandOK = true;
            }
            catch (System.Exception e)
            {
                ret.commandOK = false;
                ret.errorMessage = e.Message;
            }
            command.Dispose();
            return ret;
        }

        public List<DBModel> ListModels()
        {
            // "%" as a LIKE pattern matches every non-NULL prefix, so this lists all models that
            // have one.
            return ListModels("%");
        }

        public List<DBModel> ListModels(string onlyPrefix)
        {
            var ret = new List<DBModel>();
            
            string sql = "select \"c_id\",\"c_u_name\",\"c_u_prefix\",\"c_u_guid\",\"c_u_version\",\"c_u_versionSequenceNumber\" from \"t_rise_u_model\" where \"c_u_prefix\" like ?";
            var command = new OdbcCommand(sql);
            // ODBC binds positional ? markers, so the name only serves the lookup below; the value
            // is used as a LIKE pattern, so % and _ inside onlyPrefix act as wildcards.
            command.Parameters.Add(new OdbcParameter("prefix", OdbcType.NVarChar));
            command.Parameters["prefix"].Value = onlyPrefix;
            command.Connection = _connection;
            // ExecuteReader sits outside the try, so if it throws, the exception propagates and
            // the command is not disposed.
            var reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    var item = new DBModel();
                
                    // The id column may read as a 32- or 64-bit integer depending on driver and
                    // schema; the type check picks the matching getter, so an INTEGER 7 becomes
                    // 7L.
                    if (!reader.IsDBNull(0))
                        item.model_id = reader.GetFieldType(0) == typeof(int) ? reader.GetInt32(0) : reader.GetInt64(0);
                    else
                        item.model_id = 0L;
                
                    if (!reader.IsDBNull(1))
                        item.name = reader.GetString(1);
                    else
                        item.name = string.Empty;
                
                    if (!reader.IsDBNull(2))
                        item.prefix = reader.GetString(2);
                    else
                        item.prefix = string.Empty;

                    if (!reader.IsDBNull(3))
                        item.guid = reader.GetString(3);
                    else
                        item.guid = string.Empty;

                    // Assumes the version columns read as 32-bit integers; another type makes
                    // GetInt32 throw and abort the whole listing.
                    if (!reader.IsDBNull(4))
                        item.version = reader.GetInt32(4);
                    else
                        item.version = 0;

                    if (!reader.IsDBNull(5))
                        item.versionSequenceNumber = reader.GetInt32(5);
                    else
                        item.versionSequenceNumber = 0;

                    ret.Add(item);
                }
            }
            finally
            {
                // Runs even when a row fails to map, so reader and command are released before the
                // exception leaves.
                reader.Close();
                reader.Dispose();
                command.Dispose();
            }
            
            return ret;
        }

        public List<DBModelLog> ListModelLog(string prefix)
        {
            var ret = new List<DBModelLog>();

            // Uses = rather than LIKE, so the prefix matches exactly; the join keeps only logs of
            // matching models, and the ascending sequence order interleaves the logs of several
            // models that share a prefix.
            string sql = "select l.\"c_id\", l.\"c_r_model\", l.\"c_u_sequenceNumber\", l.\"c_u_timeStamp\", l.\"c_u_xml\" from \"t_rise_u_log\" l join \"t_rise_u_model\" m on (m.\"c_id\"=l.\"c_r_model\" and m.\"c_u_prefix\" = ?) order by l.\"c_u_sequenceNumber\" asc";
            var command = new OdbcCommand(sql);
            command.Parameters.Add(new OdbcParameter("prefix", OdbcType.NVarChar));
            command.Parameters["prefix"].Value = prefix;
            command.Connection = _connection;
            var reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    var item = new DBModelLog();
                
                    if (!reader.IsDBNull(0))
                        item.log_id = reader.GetFieldType(0) == typeof (int) ? reader.GetInt32(0) : reader.GetInt64(0);
                    else
                        item.log_id = 0L;
                
                    if (!reader.IsDBNull(1))
                        item.model_id = reader.GetFieldType(1) == typeof(int) ? reader.GetInt32(1) : reader.GetInt64(1);
                    else
                        item.model_id = 0L;
                
                    if (!reader.IsDBNull(2))
                        item.sequenceNumber = reader.GetInt32(2);
                    else
                        item.sequenceNumber = 0;

                    // The "s" pattern with invariant culture gives yyyy-MM-ddTHH:mm:ss, with no
                    // fraction or time zone.
                    if (!reader.IsDBNull(3))
                        item.timeStamp = reader.GetDateTime(3).ToString("s", CultureInfo.InvariantCulture);
                    else
                        item.timeStamp = string.Empty;

                    if (!reader.IsDBNull(4))
                    {
                        item.xml = reader.GetString(4);
                    }
                    else
                    {
                        item.xml = string.Empty;
                    }

                    ret.Add(item);
                }
            }
            finally
            {
                reader.Close();
                reader.Dispose();
                command.Dispose();
            }
            
            return ret;
        }
        

        /// <summary>
        /// Leaves the object unconnected until Connect is called.
        /// </summary>
        public CDBCommand()
        {
        }

        /// <summary>
        /// Connects at once, so a failed open throws out of the constructor.
        /// </summary>
        public CDBCommand(string connectionString)
        {
            Connect(connectionString);
        }

        public CDBCommand(string connectionString, string userid, string password)
        {
            Connect(connectionString, userid, password);
        }
        
        //If the connection string holds "xxx" as user id or password, it requires login
        public static bool RequiresLogin(string connectionString)
        {
            var builder = new OdbcConnectionStringBuilder(connectionString);
            // Only the "uid" and "pwd" keys are checked, and the value comparison ignores case.
            return (builder.ContainsKey("uid") && builder["uid"].ToString().ToLower() == "xxx") || (builder.ContainsKey("pwd") && builder["pwd"].ToString().ToLower() == "xxx");
        }
        
        public ConnectionState Connect(string connectionString)
        {
            // Closing first keeps the old connection from being left open when it is replaced.
            if (_connection != null)
            {
                Disconnect();
            }
            ConnectInner(connectionString);
            // Open throws on failure, so a returned value reflects a connection that did open.
            return _connection.State;
        }
        
        public ConnectionState Connect(string connectionString, string userid, string password)
        {
            if (_connection != null)
            {
                Disconnect();
            }
            // The caller's credentials replace whatever uid and pwd the string held, such as
            // placeholders detected by RequiresLogin, or are added if absent.
            var builder = new OdbcConnectionStringBuilder(connectionString);
            if (builder.ContainsKey("uid"))
            {
                builder["uid"] = userid;
            }
            else
            {
                builder.Add("uid", userid);
            }
            if (builder.ContainsKey("pwd"))
            {
                builder["pwd"] = password;
            }
            else
            {
                builder.Add("pwd", password);
            }
            ConnectInner(builder.ConnectionString);
            return _connection.State;
        }

        private void ConnectInner(string connectionString)
        {
            _connection = new OdbcConnection(connectionString);
            _connection.Open();
            // ANSI mode makes MySQL treat double quotes as identifier quotes, which every query in
            // this class uses for table and column names.
            if (_connection.Driver.ToLower().StartsWith("myodbc"))
            {
                var command = _connection.CreateCommand();
                command.CommandText = "SET sql_mode = 'ANSI'";
                command.ExecuteNonQuery();
            }
        }
        
        /// <summary>
        /// Does nothing when already disconnected, so it can be called repeatedly.
        /// </summary>
        public void Disconnect()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
        }
    }

    /// <summary>
    /// commandOK is true when ExecuteNonQuery returned normally, and errorMessage is then left
    /// unset.
    /// </summary>
    public struct DBResult
    {
        public bool commandOK;
        public string errorMessage;
    }
    
    /// <summary>
    /// One t_rise_u_model row, with NULL columns stored as 0 or an empty string.
    /// </summary>
    public struct DBModel
    {
        public long model_id;
        public string name;
        public string prefix;
        public string guid;
        public int version;
        public int versionSequenceNumber;
    }

    /// <summary>
    /// One t_rise_u_log row; timeStamp holds the formatted text, not a DateTime.
    /// </summary>
    public struct DBModelLog
    {
        public long log_id;
        public long model_id;
        public int sequenceNumber;
        public string timeStamp;
        public string xml;
    }
}
