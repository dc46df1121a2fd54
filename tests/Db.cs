using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CRM.Dal.Tests
{
    /// <summary>
    /// Direct SQL against the test database, for setting up rows and reading back what a job stored.
    /// </summary>
    public static class Db
    {
        public static int Exec(string sql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteNonQuery(db.GetSqlStringCommand(sql));
        }

        public static DataTable Rows(string sql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteDataSet(db.GetSqlStringCommand(sql)).Tables[0];
        }

        public static object Scalar(string sql)
        {
            DataTable table = Rows(sql);
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        /// <summary>Runs the calls against a database that does not exist, so every connection fails.</summary>
        public static void Offline(Action calls)
        {
            string cs = Environment.GetEnvironmentVariable(DatabaseFactory.ConnectionVariable);
            Environment.SetEnvironmentVariable(DatabaseFactory.ConnectionVariable, cs.Replace("Database=crm", "Database=crm_missing"));
            try { calls(); }
            finally { Environment.SetEnvironmentVariable(DatabaseFactory.ConnectionVariable, cs); }
        }

        /// <summary>Each read lets the database's failure reach its caller.</summary>
        public static void Fails(params Func<object>[] reads)
        {
            Assert.All(reads, read => Assert.ThrowsAny<DbException>(read));
        }
    }
}
