/*
 * Checks BaseDataAccess against a live database using the test_note table, its stored procedures
 * and the Customers table, and verifies stored rows with the Db helper. Each test adds its own
 * rows, calls one group of BaseDataAccess methods, and checks both the return values and what
 * ended up in the tables.
 */
using System;
using System.Data;
using System.Data.Common;
using Common.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Xunit;

namespace CRM.Dal.Tests
{
    public class BaseDataAccessTests
    {
        private readonly BaseDataAccess dal = new BaseDataAccess();

        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor empties both tables
        /// before each test. Counts and GROUP_CONCAT results below therefore see only that test's
        /// rows.
        /// </summary>
        public BaseDataAccessTests()
        {
            Db.Exec("DELETE FROM test_note; DELETE FROM Customers;");
        }

        [Fact]
        public void RawSqlChangesRowsAndReadsTheFirstResult()
        {
            // The string helpers return the affected row count. The two-row VALUES list gives 2,
            // and the update and the delete each touch one row.
            Assert.Equal(2, dal.insertString("INSERT INTO test_note (note, amount) VALUES ('a', 1), ('b', 2)"));
            Assert.Equal(1, dal.updateString("UPDATE test_note SET amount = 5 WHERE note = 'a'"));
            Assert.Equal(1, dal.deleteString("DELETE FROM test_note WHERE note = 'b'"));
            // The SQL holds two statements, but the reader yields only the first result: one row
            // ('a', amount 5), after which NextResult is false.
            IDataReader reader = dal.read("SELECT note, amount FROM test_note; SELECT 1");
            Assert.True(reader.Read());
            Assert.Equal("a", reader["note"]);
            Assert.Equal(5, Convert.ToInt32(reader["amount"]));
            Assert.False(reader.Read());
            Assert.False(reader.NextResult());
        }

        [Fact]
        public void ProceduresRunWithAndWithoutPositionalValues()
        {
            // Positional values bind to the procedure's parameters in order. Both insert and
            // update run the named procedure and return its affected count, so either one adds a
            // row here.
            Assert.Equal(1, dal.insert("test_note_add", new object[] { "a", 3 }));
            Assert.Equal(1, dal.update("test_note_add", new object[] { "b", 7 }));
            Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM test_note")));
            Assert.Equal(2, dal.delete("test_note_clear"));
            Assert.Equal(0, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM test_note")));
            // One value for a two-parameter procedure is rejected with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => dal.insert("test_note_add", new object[] { "only one" }));
        }

        [Fact]
        public void ExecuteCopiesOutputsBackAndDataSetKeepsEveryResult()
        {
            dal.insert("test_note_add", new object[] { "a", 3 });
            dal.insert("test_note_add", new object[] { "b", 7 });
            // A single value also binds positionally. With 5, the row with amount 3 is left out
            // and only 'b' (amount 7) is read.
            IDataReader reader = dal.execute("test_note_list", 5);
            Assert.True(reader.Read());
            Assert.Equal("b", reader["note"]);
            Assert.False(reader.Read());

            object[] values = { 1, null, "sum" };
            // The true flag makes execute copy parameter values back into the array. Slot 0 keeps
            // 1, slot 1 receives the total 3 + 7 = 10, and slot 2 comes back as 'sum!'.
            reader = dal.execute("test_note_total", values, true);
            Assert.True(reader.Read());
            Assert.True(reader.Read());
            Assert.Equal(1, values[0]);
            Assert.Equal(10, Convert.ToInt32(values[1]));
            Assert.Equal("sum!", values[2]);

            // executeDataSet fills one DataTable per result, so both results of the procedure are
            // kept.
            DataSet results = dal.executeDataSet("test_note_total", new object[] { 5, null, "sum" });
            Assert.Equal(2, results.Tables.Count);
            Assert.Equal(1, results.Tables[0].Rows.Count);
            Assert.Equal("b", results.Tables[1].Rows[0]["note"]);
        }

        [Fact]
        public void ExecuteWithTransactionLeavesCommitAndRollbackToTheCaller()
        {
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                // The caller owns the connection and the transaction; executeWithTransaction only
                // runs on it and returns the affected count.
                Assert.Equal(1, dal.executeWithTransaction("test_note_add", new object[] { "kept", 1 }, trans, db));
                trans.Commit();
                trans = conn.BeginTransaction();
                dal.executeWithTransaction("test_note_add", new object[] { "undone", 2 }, trans, db);
                // Inside the second transaction the clear sees 'kept' and the uncommitted
                // 'undone', hence 2. The rollback then keeps only the committed row.
                Assert.Equal(2, dal.executeWithTransaction("test_note_clear", trans, db));
                trans.Rollback();
            }
            Assert.Equal("kept", Db.Scalar("SELECT GROUP_CONCAT(note) FROM test_note"));
        }

        [Fact]
        public void ExecuteDataTableAndDataSetReturnTheirResults()
        {
            dal.insert("test_note_add", new object[] { "a", 3 });
            dal.insert("test_note_add", new object[] { "b", 7 });
            // executeDataTable keeps only the first result. executeDataSet with 4 keeps both: one
            // row with amount above 4, and a total of 2.
            DataTable table = dal.executeDataTable("test_note_list", new object[] { 0 });
            Assert.Equal(2, table.Rows.Count);
            DataSet set = dal.executeDataSet("test_note_list", new object[] { 4 });
            Assert.Equal(2, set.Tables.Count);
            Assert.Single(set.Tables[0].Rows);
            Assert.Equal(2, Convert.ToInt32(set.Tables[1].Rows[0]["total"]));
            // test_note_clear gives no table to return, so executeDataTable throws
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => dal.executeDataTable("test_note_clear"));
        }

        [Fact]
        public void SaveDataSetInsertsTheAddedRows()
        {
            DataSet ds = new DataSet();
            DataTable notes = ds.Tables.Add("notes");
            notes.Columns.Add("text");
            notes.Columns.Add("value", typeof(int));
            notes.Rows.Add("a", 1);
            notes.Rows.Add("b", 2);
            // The column names map in order onto the procedure's parameters, and each added row
            // becomes one call: ('a', 1), then ('b', 2).
            dal.saveDataSet(ds, "notes", "test_note_add", new[] { "text", "value" });
            Assert.Equal("a:1,b:2", Db.Scalar("SELECT GROUP_CONCAT(note, ':', amount ORDER BY id) FROM test_note"));
        }

        [Fact]
        public void SaveCustomersAppliesAllChangesOrNone()
        {
            DataSet ds = new DataSet();
            DataTable customers = ds.Tables.Add("Customers");
            foreach (string column in new[] { "CustomerID", "CompanyName", "City", "Country" })
                customers.Columns.Add(column);
            customers.Rows.Add("A", "Alpha", "Pune", "India");
            customers.Rows.Add("B", "Beta", "Delhi", "India");
            dal.SaveCustomersViaUpdateDataSet(ds);
            // AcceptChanges marks A and B as Unchanged, so the next save sends only the later
            // edits.
            ds.AcceptChanges();

            customers.Rows[0]["City"] = "Mumbai";
            customers.Rows[1].Delete();
            customers.Rows.Add("C", "Gamma", "Goa", "India");
            dal.SaveCustomersViaUpdateDataSet(ds);
            Assert.Equal("A:Mumbai,C:Goa", Db.Scalar("SELECT GROUP_CONCAT(CustomerID, ':', City ORDER BY CustomerID) FROM Customers"));
            ds.AcceptChanges();

            customers.Rows[0]["City"] = "Nagpur";
            customers.Rows.Add("D", null, "Agra", "India");
            // Row D's null CompanyName makes the save throw. A's change to Nagpur is not stored
            // either, so the table still reads A:Mumbai,C:Goa.
            Assert.ThrowsAny<Exception>(() => dal.SaveCustomersViaUpdateDataSet(ds));
            Assert.Equal("A:Mumbai,C:Goa", Db.Scalar("SELECT GROUP_CONCAT(CustomerID, ':', City ORDER BY CustomerID) FROM Customers"));
        }
    }
}
