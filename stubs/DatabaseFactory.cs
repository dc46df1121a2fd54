// Stand-in for Enterprise Library's Data block (Microsoft.Practices.EnterpriseLibrary.Data),
// which NuGet does not serve: only the members that src/ calls. The default database is MariaDB,
// reached through MySqlConnector, with the connection string taken from CRM_DB_CONNECTION.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public const string ConnectionVariable = "CRM_DB_CONNECTION";

        public static Database CreateDatabase()
        {
            string connectionString = Environment.GetEnvironmentVariable(ConnectionVariable);
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException(ConnectionVariable + " is not set.");
            return new Database(connectionString);
        }
    }
}
