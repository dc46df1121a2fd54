/*
 * A base class of generic data-access helpers over the Enterprise Library Database from the
 * default configuration; most helpers create their own Database and command per call. Raw SQL text
 * runs through the String methods and read. Stored procedures run by name, with optional values
 * bound by position to the parameters the library discovers from the procedure. Results come back
 * as affected-row counts, DataTables, DataSets or readers over in-memory tables. The two DataSet
 * savers wrap their updates in a transaction, and SqlBulkCopy streams a table to the server. Every
 * catch block ends in a rethrow, so failures reach the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CRM.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Common.Data
{
    public class BaseDataAccess
    {
        /// <summary>
        /// These fields are shared by every method on the instance and overwritten on each call, so
        /// they only mirror the latest call and must not be read across concurrent calls on one
        /// instance.
        /// </summary>
        IDataReader _reader;
        int _result;

        /// <summary>
        /// Runs the text exactly as given, with no parameters, and returns the rows affected as
        /// ExecuteNonQuery reports them; updateString and deleteString below do the same and differ
        /// only in name.
        /// </summary>
        public int insertString(string sqlCommandText)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetSqlStringCommand(sqlCommandText);
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        public int updateString(string sqlCommandText)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetSqlStringCommand(sqlCommandText);
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }


        public int deleteString(string sqlCommandText)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetSqlStringCommand(sqlCommandText);
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        public int insert(string spName)
        {
            try
            {
                // Passing null makes the procedure run without any parameters.
                return this.insert(spName, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// With values, the library discovers the procedure's parameters from the server and
        /// assigns the values in order, so the array must match the declared parameters in count
        /// and order; update and delete below follow the same pattern.
        /// </summary>
        public int insert(string spName, object[] Parameter)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        public int update(string spName)
        {
            try
            {
                return this.update(spName, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public int update(string spName, object[] Parameter)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        public int delete(string spName)
        {
            try
            {
                return this.delete(spName, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public int delete(string spName, object[] Parameter)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }
                this._result = db.ExecuteNonQuery(dbCommand);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        /// <summary>
        /// Loads the first result set fully into a DataTable and returns a reader over that table,
        /// so no connection stays open after the return; text that returns no result set throws at
        /// Tables[0].
        /// </summary>
        public IDataReader read(string sqlCommandText)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = db.GetSqlStringCommand(sqlCommandText);
                DataTable dataTable = db.ExecuteDataSet(dbCommand).Tables[0];
                this._reader = dataTable.CreateDataReader();
            }
            catch
            {
                throw;
            }
            return this._reader;
        }

        public IDataReader execute(string spName)
        {
            try
            {
                return this.execute(spName, null, false);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// params lets callers list values inline; for example, execute(name, 5, "x") binds 5 and
        /// "x" to the first two discovered parameters.
        /// </summary>
        public IDataReader execute(string spName, params object[] Parameter)
        {
            try
            {
                return this.execute(spName, Parameter, false);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Like read, but for a procedure: only the first result set is returned, as a reader over
        /// an in-memory table.
        /// </summary>
        public IDataReader execute(string spName, object[] Parameter, bool hasOutputParameter)
        {
            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }

                DataTable dataTable = db.ExecuteDataSet(dbCommand).Tables[0];
                this._reader = dataTable.CreateDataReader();

                // When output values are requested, the caller's Parameter array is overwritten in
                // place with the command's final parameter values after the run.
                if (hasOutputParameter == true)
                {
                    // Index 0 is the return-value parameter that discovery puts first, so command
                    // parameter i maps to Parameter[i - 1]. For a procedure with @a input and @b
                    // output, the parameters are [return, @a, @b], and the array {5, null} becomes
                    // {5, value of @b}. With a null Parameter, nothing was discovered and the loop
                    // does nothing.
                    int i = 0;
                    // Each item is cast to SqlParameter, so this path works only with the SQL
                    // Server provider; another provider's parameters throw InvalidCastException.
                    foreach (SqlParameter parameter in dbCommand.Parameters)
                    {
                        if (i > 0)
                        {
                            Parameter[i - 1] = db.GetParameterValue(dbCommand, parameter.ParameterName);
                        }
                        i++;
                    }
                }

            }
            catch
            {
                throw;
            }
            return this._reader;
        }

        public int executeWithTransaction(string spName, DbTransaction transaction, Database DB)
        {
            try
            {
                // Passing null makes the procedure run with no parameters inside the caller's
                // transaction.
                this._result = executeWithTransaction(spName, null, transaction, DB);
            }
            catch
            {
                throw;
            }
            return this._result;
        }

        /// <summary>
        /// Runs on the caller's Database and transaction, so the command joins that transaction's
        /// connection; committing, rolling back and closing stay with the caller.
        /// </summary>
        public int executeWithTransaction(string spName, object[] Parameter, DbTransaction transaction, Database DB)
        {
            try
            {
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = DB.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = DB.GetStoredProcCommand(spName);
                }
                this._result = DB.ExecuteNonQuery(dbCommand, transaction);
            }
            catch
            {
                throw;
            }
            return this._result;
        }


        public DataTable executeDataTable(string spName)
        {
            try
            {
                return this.executeDataTable(spName, null);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns only the first result set: extra sets are dropped, and a procedure that returns
        /// none throws at Tables[0].
        /// </summary>
        public DataTable executeDataTable(string spName, object[] Parameter)
        {
            DataSet dataSet = null;

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }

                dataSet = db.ExecuteDataSet(dbCommand);
            }
            catch
            {
                throw;
            }
            return dataSet.Tables[0];
        }


        /// <summary>
        /// Writes the rows of one table through a single insert procedure inside a transaction. The
        /// procedure's discovered parameters are bound to the insertColumn names in order, so the
        /// array must list source columns in parameter order. Only inserts have a command, so
        /// Modified or Deleted rows make the adapter throw.
        /// </summary>
        public void saveDataSet(DataSet ds, string dataTableName, string insertSpname, string[] insertColumn)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand InsertCommand = db.GetStoredProcCommandWithSourceColumns(insertSpname, insertColumn);

            DbConnection conn = db.CreateConnection();
            conn.Open();

            DbTransaction trans = conn.BeginTransaction();

            try
            {
                int iResult = db.UpdateDataSet(ds, dataTableName, InsertCommand, null, null, trans);
                trans.Commit();
            }
            catch
            {
                // Rollback undoes every row written so far, and then the exception is rethrown.
                trans.Rollback();
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }
        /// <summary>
        /// Streams every row of dtDetails into tableName over a SqlConnection built from the
        /// configured connection string, outside any transaction, so batches already sent stay if a
        /// later one fails; the timeout is in seconds.
        /// </summary>
        public void SqlBulkCopy(string tableName, DataTable dtDetails)
        {
            Database db = DatabaseFactory.CreateDatabase();

            //create bulk copy connction
            string connstring = db.ConnectionString;
            using (SqlConnection cn = new SqlConnection(connstring))
            {
                SqlBulkCopy sbc = new SqlBulkCopy(cn);
                //set no of seconds for timeout durring off the bulk copy
                sbc.BulkCopyTimeout = 10000;

                sbc.BatchSize = 100000; // 1 Lac record per batch
                //Assign destination table in database
                sbc.DestinationTableName = tableName;
                // Source column i maps to destination ordinal i + 1, so the destination's first
                // column is never written, and the destination needs one more column than
                // dtDetails; for example, 3 source columns fill destination columns 1, 2 and 3.
                int i = 0;
                foreach (DataColumn Column in dtDetails.Columns)
                {
                    sbc.ColumnMappings.Add(i, i + 1);
                    i = i + 1;
                }

                try
                {
                    //connection open database using SQl connection
                    cn.Open();
                    // Write from the source to the destination
                    sbc.WriteToServer(dtDetails);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    //connection close
                    cn.Close();
                }
            }
        }


        /// <summary>
        /// Saves the Customers table of ds in one transaction: the adapter sends each Added,
        /// Modified or Deleted row to the insert, update or delete procedure, and every parameter
        /// reads the Current version of its named source column.
        /// </summary>
        public void SaveCustomersViaUpdateDataSet(DataSet ds)
        {
            Database db = DatabaseFactory.CreateDatabase();

            string insertCommand = "prInsertCustomer";
            DbCommand InsertCommand = db.GetStoredProcCommand(insertCommand);
            db.AddInParameter(InsertCommand, "customerID", System.Data.DbType.String, "CustomerID", System.Data.DataRowVersion.Current);
            db.AddInParameter(InsertCommand, "companyName", System.Data.DbType.String, "CompanyName", System.Data.DataRowVersion.Current);
            db.AddInParameter(InsertCommand, "city", System.Data.DbType.String, "City", System.Data.DataRowVersion.Current);
            db.AddInParameter(InsertCommand, "country", System.Data.DbType.String, "Country", System.Data.DataRowVersion.Current);

            string updateCommand = "prUpdateCustomer";
            DbCommand UpdateCommand = db.GetStoredProcCommand(updateCommand);
            db.AddInParameter(UpdateCommand, "customerID", System.Data.DbType.String, "CustomerID", System.Data.DataRowVersion.Current);
            db.AddInParameter(UpdateCommand, "companyName", System.Data.DbType.String, "CompanyName", System.Data.DataRowVersion.Current);
            db.AddInParameter(UpdateCommand, "city", System.Data.DbType.String, "City", System.Data.DataRowVersion.Current);
            db.AddInParameter(UpdateCommand, "country", System.Data.DbType.String, "Country", System.Data.DataRowVersion.Current);

            string deleteCommand = "prDeleteCustomer";
            DbCommand DeleteCommand = db.GetStoredProcCommand(deleteCommand);
            db.AddInParameter(DeleteCommand, "customerID", System.Data.DbType.String, "CustomerID", System.Data.DataRowVersion.Current);

            DbConnection conn = db.CreateConnection();
            conn.Open();
            DbTransaction trans = conn.BeginTransaction();

            try
            {
                // A failing row rolls back all rows already sent, and then the exception is
                // rethrown.
                int iResult = db.UpdateDataSet(ds, "Customers", InsertCommand, UpdateCommand, DeleteCommand, trans);
                trans.Commit();
            }
            catch
            {
                trans.Rollback();
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }

        /// <summary>
        /// Unlike executeDataTable, this returns every result set, one table each, so callers can
        /// read procedures that return several sets; parameters bind by position as in insert.
        /// </summary>
        public DataSet executeDataSet(string spName, object[] Parameter)
        {
            DataSet dataSet = null;

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand;

                if (Parameter != null)
                {
                    dbCommand = db.GetStoredProcCommand(spName, Parameter);
                }
                else
                {
                    dbCommand = db.GetStoredProcCommand(spName);
                }

                dataSet = db.ExecuteDataSet(dbCommand);
            }
            catch
            {
                throw;
            }
            return dataSet;
        }


    }
}
