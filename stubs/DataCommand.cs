// Stand-in for Enterprise Library's Data block: the command that Database hands out. It holds
// System.Data.SqlClient.SqlParameter objects, as SQL Server's commands do, and when it runs it
// translates them for MariaDB through MySqlConnector: names without '@' and trailing spaces,
// DbType.Xml sent as text, no return value, and output values copied back.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class DataCommand : DbCommand
    {
        private readonly SqlCommand holder = new SqlCommand();

        public DataCommand(string commandText, CommandType commandType)
        {
            CommandText = commandText;
            CommandType = commandType;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return holder.Parameters; }
        }

        /// <summary>
        /// Cancel does nothing here, whereas SqlCommand.Cancel tries to stop a running command.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (MySqlCommand command = Translate())
            {
                int result = command.ExecuteNonQuery();
                CopyOutputs(command);
                return result;
            }
        }

        public override object ExecuteScalar()
        {
            using (MySqlCommand command = Translate())
            {
                object result = command.ExecuteScalar();
                CopyOutputs(command);
                return result;
            }
        }

        /// <summary>
        /// Output values arrive only after every result has been read, so a command with outputs
        /// reads all its results first and hands back a reader over that copy.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            MySqlCommand command = Translate();
            if (!HasOutputs())
                return command.ExecuteReader(behavior);
            DataSet results = new DataSet();
            using (MySqlDataReader reader = command.ExecuteReader())
            {
                do
                {
                    results.Tables.Add().Load(reader);
                } while (!reader.IsClosed);
            }
            CopyOutputs(command);
            if ((behavior & CommandBehavior.CloseConnection) != 0)
                Connection.Close();
            return results.CreateDataReader();
        }

        private bool HasOutputs()
        {
            foreach (SqlParameter parameter in holder.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                    return true;
            }
            return false;
        }

        private MySqlCommand Translate()
        {
            MySqlConnection connection = Connection as MySqlConnection;
            if (connection == null)
                throw new InvalidOperationException("The command has no MariaDB connection.");
            MySqlCommand command = connection.CreateCommand();
            command.CommandText = CommandText;
            command.CommandType = CommandType;
            command.CommandTimeout = CommandTimeout;
            command.Transaction = Transaction as MySqlTransaction;
            foreach (SqlParameter parameter in holder.Parameters)
            {
                // Return-value parameters are left out of the MariaDB command and never get a
                // value back, whereas SQL Server fills them with the procedure's return code.
                if (parameter.Direction == ParameterDirection.ReturnValue)
                    continue;
                MySqlParameter translated = new MySqlParameter();
                translated.ParameterName = parameter.ParameterName.Trim().TrimStart('@');
                translated.Direction = parameter.Direction;
                translated.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(translated);
            }
            return command;
        }

        private void CopyOutputs(MySqlCommand command)
        {
            foreach (SqlParameter parameter in holder.Parameters)
            {
                if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                    parameter.Value = command.Parameters[parameter.ParameterName.Trim().TrimStart('@')].Value;
            }
        }
    }
}
