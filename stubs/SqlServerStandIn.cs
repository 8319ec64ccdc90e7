// Stand-in for SQL Server, which can't be had here: an ADO.NET provider (factory, connection,
// command, transaction) that takes the T-SQL that LINQ to SQL sends, rewrites it for MariaDB and
// runs it through MySqlConnector. Only the rewrites that the program's own queries, saves and
// procedure calls need. Web.config registers the factory as "SqlServerStandIn.MariaDb".
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    public sealed class MariaDbProviderFactory : DbProviderFactory
    {
        public static readonly MariaDbProviderFactory Instance = new MariaDbProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new MariaDbConnection();
        }
    }

    public class MariaDbConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string database_name) => Inner.ChangeDatabase(database_name);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();

        // LINQ to SQL checks that a transaction's Connection is the connection it was handed.
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolation_level) => new MariaDbTransaction(this, Inner.BeginTransaction(isolation_level));
        protected override DbCommand CreateDbCommand() => new MariaDbCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class MariaDbTransaction : DbTransaction
    {
        private readonly MariaDbConnection _connection;
        internal readonly MySqlTransaction Inner;

        public MariaDbTransaction(MariaDbConnection connection, MySqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class MariaDbCommand : DbCommand
    {
        private readonly MySqlCommand _inner = new MySqlCommand();
        private MariaDbConnection _connection;
        private MariaDbTransaction _transaction;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        protected override DbConnection DbConnection
        {
            get => _connection;
            set
            {
                _connection = (MariaDbConnection)value;
                _inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set
            {
                _transaction = (MariaDbTransaction)value;
                _inner.Transaction = _transaction == null ? null : _transaction.Inner;
            }
        }

        public override void Cancel() => _inner.Cancel();
        public override void Prepare() => _inner.Prepare();
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(() => _inner.ExecuteReader(behavior));
        public override int ExecuteNonQuery() => Run(() => _inner.ExecuteNonQuery());
        public override object ExecuteScalar() => Run(() => _inner.ExecuteScalar());

        /// <summary>
        /// A procedure's result is read back from @RETURN_VALUE by its index; MariaDB's CALL has
        /// none, so the parameter is taken out while the call runs and put back with 0.
        /// </summary>
        private T Run<T>(Func<T> execute)
        {
            _inner.CommandText = ToMariaDb(CommandText);
            int index = _inner.Parameters.IndexOf("@RETURN_VALUE");
            if (index < 0)
                return execute();
            MySqlParameter return_value = _inner.Parameters[index];
            _inner.Parameters.RemoveAt(index);
            try
            {
                return execute();
            }
            finally
            {
                return_value.Value = 0;
                _inner.Parameters.Insert(index, return_value);
            }
        }

        /// <summary>
        /// [names] to `names` outside literals; TOP (n) to LIMIT n at the end of its SELECT; the
        /// SCOPE_IDENTITY tail of an insert to LAST_INSERT_ID(); EXEC of a procedure to CALL, with
        /// the arguments in the order they are written.
        /// </summary>
        public static string ToMariaDb(string sql)
        {
            StringBuilder quoted = new StringBuilder(sql.Length);
            bool in_literal = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                    in_literal = !in_literal;
                quoted.Append(!in_literal && (c == '[' || c == ']') ? '`' : c);
            }
            sql = quoted.ToString();

            for (Match top = Regex.Match(sql, @"SELECT TOP \(([^)]+)\) "); top.Success; top = Regex.Match(sql, @"SELECT TOP \(([^)]+)\) "))
            {
                int end = top.Index + top.Length;
                for (int depth = 0; end < sql.Length && (depth > 0 || sql[end] != ')'); end++)
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                sql = sql.Substring(0, top.Index) + "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length) + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            }

            sql = Regex.Replace(sql, @"\s*SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS", ";\nSELECT LAST_INSERT_ID() AS");

            Match exec = Regex.Match(sql, @"^\s*EXEC @RETURN_VALUE = (\S+)(.*)$", RegexOptions.Singleline);
            if (exec.Success)
            {
                var arguments = Regex.Matches(exec.Groups[2].Value, @"@\w+ = (@\w+)").Cast<Match>().Select(m => m.Groups[1].Value);
                sql = "CALL " + exec.Groups[1].Value + "(" + string.Join(", ", arguments) + ")";
            }
            return sql;
        }
    }
}
