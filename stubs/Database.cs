// Stand-in for Enterprise Library's Data block: the Database class, with only the members that
// src/ calls. Commands hold System.Data.SqlClient.SqlParameter objects, as SQL Server's do, and
// run on MariaDB through MySqlConnector (see DataCommand).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public DbConnection CreateConnection()
        {
            return new MySqlConnection(connectionString);
        }

        public DbDataAdapter GetDataAdapter()
        {
            // The adapter returned adds nothing to DbDataAdapter, whereas Enterprise Library hands
            // out the provider's own adapter, such as SqlDataAdapter for SQL Server.
            return new DataAdapter();
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return new DataCommand(query, CommandType.Text);
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new DataCommand(storedProcedureName, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Discovers the procedure's parameters and assigns the values in declaration order.
        /// </summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            DbCommand command = GetStoredProcCommand(storedProcedureName);
            DiscoverParameters(command);
            if (command.Parameters.Count - 1 != parameterValues.Length)
                throw new InvalidOperationException("The number of parameters does not match number of values for stored procedure.");
            for (int i = 0; i < parameterValues.Length; i++)
                command.Parameters[i + 1].Value = parameterValues[i] ?? DBNull.Value;
            return command;
        }

        /// <summary>
        /// Discovers the procedure's parameters and binds each input to the next source column.
        /// </summary>
        public DbCommand GetStoredProcCommandWithSourceColumns(string storedProcedureName, params string[] sourceColumns)
        {
            DbCommand command = GetStoredProcCommand(storedProcedureName);
            DiscoverParameters(command);
            int column = 0;
            foreach (DbParameter parameter in command.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Input || parameter.Direction == ParameterDirection.InputOutput)
                {
                    parameter.SourceColumn = sourceColumns[column];
                    column++;
                }
            }
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            SqlParameter parameter = NewParameter(name, dbType, ParameterDirection.Input);
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, string sourceColumn, DataRowVersion sourceVersion)
        {
            SqlParameter parameter = NewParameter(name, dbType, ParameterDirection.Input);
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            command.Parameters.Add(parameter);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return command.Parameters[name].Value;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (DbConnection connection = CreateConnection())
            {
                command.Connection = connection;
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Opens a connection when the command has none or a closed one; it closes with the reader.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            // Enterprise Library opens a fresh connection for every reader; here a command that
            // already holds an open connection reads on it, and that connection stays open when
            // the reader closes.
            if (command.Connection == null)
                command.Connection = CreateConnection();
            if (command.Connection.State == ConnectionState.Open)
                return command.ExecuteReader();
            command.Connection.Open();
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            using (DbConnection connection = CreateConnection())
            {
                command.Connection = connection;
                DbDataAdapter adapter = GetDataAdapter();
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        public int UpdateDataSet(DataSet dataSet, string tableName, DbCommand insertCommand, DbCommand updateCommand, DbCommand deleteCommand, DbTransaction transaction)
        {
            foreach (DbCommand command in new[] { insertCommand, updateCommand, deleteCommand })
            {
                if (command != null)
                {
                    command.Connection = transaction.Connection;
                    command.Transaction = transaction;
                }
            }
            DbDataAdapter adapter = GetDataAdapter();
            adapter.InsertCommand = insertCommand;
            adapter.UpdateCommand = updateCommand;
            adapter.DeleteCommand = deleteCommand;
            return adapter.Update(dataSet.Tables[tableName]);
        }

        /// <summary>
        /// Reads the procedure's parameters in declaration order from information_schema, after a
        /// return-value parameter, as SQL Server's discovery reports them.
        /// </summary>
        private void DiscoverParameters(DbCommand command)
        {
            command.Parameters.Add(new SqlParameter("@RETURN_VALUE", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue });
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand query = connection.CreateCommand())
            {
                connection.Open();
                query.CommandText = "SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS " +
                    "WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION";
                query.Parameters.AddWithValue("@name", command.CommandText);
                List<SqlParameter> found = new List<SqlParameter>();
                using (MySqlDataReader reader = query.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ParameterDirection direction = reader.GetString(1) == "IN" ? ParameterDirection.Input : ParameterDirection.InputOutput;
                        // Every discovered parameter is typed SqlDbType.Variant, whereas SQL
                        // Server's parameter discovery reports each parameter's declared type.
                        found.Add(new SqlParameter("@" + reader.GetString(0), SqlDbType.Variant) { Direction = direction });
                    }
                }
                foreach (SqlParameter parameter in found)
                    command.Parameters.Add(parameter);
            }
        }

        private static SqlParameter NewParameter(string name, DbType dbType, ParameterDirection direction)
        {
            SqlParameter parameter = new SqlParameter();
            parameter.ParameterName = name;
            parameter.DbType = dbType;
            parameter.Direction = direction;
            return parameter;
        }
    }

    /// <summary>
    /// The data adapter that GetDataAdapter hands out; it runs DataCommand objects.
    /// </summary>
    public class DataAdapter : DbDataAdapter
    {
    }
}
