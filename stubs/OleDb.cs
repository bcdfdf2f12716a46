// Stand-in for the Access OLE DB provider (System.Data.OleDb), which works on Windows only.
// It holds only the members that AccessHelper and its callers use and hands the work on to
// SQLite through Microsoft.Data.Sqlite: the database is a SQLite file, SQL is SQLite's and
// parameters are named like @name.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : SqliteConnection
    {
        public OleDbConnection()
        {
        }

        /// <param name="connectionString">"Provider=...;Data Source=file": the provider is dropped, the file is SQLite's</param>
        public OleDbConnection(string connectionString) : base(WithoutProvider(connectionString))
        {
        }

        /// <summary>as the provider's: opening a connection that is open already is an error</summary>
        public override void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is open already.");
            }
            base.Open();
        }

        private static string WithoutProvider(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder.Remove("Provider");
            return builder.ConnectionString;
        }
    }

    public class OleDbCommand : SqliteCommand
    {
        public OleDbCommand(string sql, OleDbConnection connection) : base(sql, connection)
        {
        }
    }

    public class OleDbParameter : SqliteParameter
    {
        /// <summary>
        /// SQLite binds this by name; the System.Data.OleDb provider binds by position and ignores
        /// the name.
        /// </summary>
        public OleDbParameter(string name, object value) : base(name, value)
        {
        }
    }

    public class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        /// <summary>raised before each row's command runs; the command builder supplies the command here</summary>
        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }
    }

    public class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            DataAdapter = adapter;
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            // the base sets Size to 0, with which SQLite would bind every string as ""
            parameter.Size = -1;
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return GetParameterName(parameterOrdinal);
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            // called with the new adapter when one is attached, and with the old one when it is detached
            if (adapter == DataAdapter)
            {
                ((OleDbDataAdapter)adapter).RowUpdating -= OnRowUpdating;
            }
            else
            {
                ((OleDbDataAdapter)adapter).RowUpdating += OnRowUpdating;
            }
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}
