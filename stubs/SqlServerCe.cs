// Zastępstwo (stand-in) SQL Server dla magazynu LINQ to SQL (src/App_Code/Wpisy.cs):
// SQL Server nie jest tu dostępny, więc System.Data.Linq z Mono, dla Data Source kończącego się
// na .sdf, bierze dostawcę "System.Data.SqlServerCe.3.5" zarejestrowanego w Web.config.
// Te klasy przekazują połączenie, transakcje i polecenia do SQLite (Mono.Data.Sqlite),
// poprawiając tylko to, czego SQLite nie przyjmuje: prefiks [dbo]. i SELECT TOP (n).
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// This factory only creates connections; SqlCeProviderFactory in SQL Server Compact also
    /// supplies commands, parameters and other provider objects, while here those calls fall back
    /// to DbProviderFactory, which throws NotSupportedException.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection() => new SqlCeConnection();
    }

    public sealed class SqlCeConnection : DbConnection
    {
        internal readonly SqliteConnection sqlite = new SqliteConnection();

        public override string ConnectionString { get => sqlite.ConnectionString; set => sqlite.ConnectionString = value; }
        public override string Database => sqlite.Database;
        public override string DataSource => sqlite.DataSource;
        public override string ServerVersion => sqlite.ServerVersion;
        public override ConnectionState State => sqlite.State;
        public override void ChangeDatabase(string databaseName) => sqlite.ChangeDatabase(databaseName);
        public override void Open() => sqlite.Open();
        public override void Close() => sqlite.Close();
        protected override DbCommand CreateDbCommand() => new SqlCeCommand { Connection = this };

        /// <summary>
        /// The isolationLevel argument is ignored in this stub and SQLite's default transaction is
        /// begun, unlike SQL Server Compact, which starts the transaction at the requested level.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, sqlite.BeginTransaction());
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection połączenie;
        internal readonly SqliteTransaction sqlite;

        internal SqlCeTransaction(SqlCeConnection połączenie, SqliteTransaction sqlite)
        {
            this.połączenie = połączenie;
            this.sqlite = sqlite;
        }

        protected override DbConnection DbConnection => połączenie;
        public override IsolationLevel IsolationLevel => sqlite.IsolationLevel;
        public override void Commit() => sqlite.Commit();
        public override void Rollback() => sqlite.Rollback();
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand sqlite = new SqliteCommand();
        private SqlCeConnection połączenie;
        private SqlCeTransaction transakcja;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbParameterCollection DbParameterCollection => sqlite.Parameters;
        protected override DbParameter CreateDbParameter() => sqlite.CreateParameter();
        public override void Cancel() => sqlite.Cancel();
        /// <summary>
        /// Prepare does nothing in this stub, whereas SqlCeCommand.Prepare in SQL Server Compact
        /// prepares the command on the data source before it runs.
        /// </summary>
        public override void Prepare() { }

        protected override DbConnection DbConnection
        {
            get => połączenie;
            set
            {
                połączenie = (SqlCeConnection)value;
                sqlite.Connection = połączenie?.sqlite;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => transakcja;
            set
            {
                transakcja = (SqlCeTransaction)value;
                sqlite.Transaction = transakcja?.sqlite;
            }
        }

        public override int ExecuteNonQuery() => Przygotuj().ExecuteNonQuery();
        public override object ExecuteScalar() => Przygotuj().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new SqlCeDataReader(Przygotuj().ExecuteReader(behavior));

        // tłumaczy SQL wysyłany przez LINQ to SQL na dialekt SQLite
        private SqliteCommand Przygotuj()
        {
            // SQL Server Compact runs the text as given, but here every "[dbo]." is removed and a
            // text that as a whole has the form "SELECT TOP (n) rest" becomes "SELECT rest LIMIT
            // n", e.g. "SELECT TOP (1) [t0].[ID] FROM [dbo].[T] AS [t0]" runs as "SELECT [t0].[ID]
            // FROM [T] AS [t0] LIMIT 1".
            string tekst = CommandText.Replace("[dbo].", "");
            sqlite.CommandText = Regex.Replace(tekst, @"^SELECT TOP \((\d+)\) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
            return sqlite;
        }
    }

    // LINQ to SQL szuka typu o tej nazwie obok SqlCeConnection i czyta wyniki przez jego metody
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader sqlite;

        internal SqlCeDataReader(SqliteDataReader sqlite)
        {
            this.sqlite = sqlite;
        }

        public override int Depth => sqlite.Depth;
        public override int FieldCount => sqlite.FieldCount;
        public override bool HasRows => sqlite.HasRows;
        public override bool IsClosed => sqlite.IsClosed;
        public override int RecordsAffected => sqlite.RecordsAffected;
        public override object this[int i] => sqlite[i];
        public override object this[string name] => sqlite[name];
        public override bool Read() => sqlite.Read();
        public override bool NextResult() => sqlite.NextResult();
        public override void Close() => sqlite.Close();
        public override DataTable GetSchemaTable() => sqlite.GetSchemaTable();
        public override Collections.IEnumerator GetEnumerator() => sqlite.GetEnumerator();
        public override string GetName(int i) => sqlite.GetName(i);
        public override int GetOrdinal(string name) => sqlite.GetOrdinal(name);
        public override string GetDataTypeName(int i) => sqlite.GetDataTypeName(i);
        public override Type GetFieldType(int i) => sqlite.GetFieldType(i);
        public override bool IsDBNull(int i) => sqlite.IsDBNull(i);
        public override object GetValue(int i) => sqlite.GetValue(i);
        public override int GetValues(object[] values) => sqlite.GetValues(values);
        public override bool GetBoolean(int i) => sqlite.GetBoolean(i);
        public override byte GetByte(int i) => sqlite.GetByte(i);
        public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) => sqlite.GetBytes(i, offset, buffer, bufferOffset, length);
        public override char GetChar(int i) => sqlite.GetChar(i);
        public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) => sqlite.GetChars(i, offset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int i) => sqlite.GetDateTime(i);
        public override decimal GetDecimal(int i) => sqlite.GetDecimal(i);
        public override double GetDouble(int i) => sqlite.GetDouble(i);
        public override float GetFloat(int i) => sqlite.GetFloat(i);
        public override Guid GetGuid(int i) => sqlite.GetGuid(i);
        public override short GetInt16(int i) => sqlite.GetInt16(i);
        public override int GetInt32(int i) => sqlite.GetInt32(i);
        public override long GetInt64(int i) => sqlite.GetInt64(i);
        public override string GetString(int i) => sqlite.GetString(i);
    }
}
