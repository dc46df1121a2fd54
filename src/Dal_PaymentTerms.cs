/*
 * Handles payment terms data: AMC payment term arrays and sales, purchase or AMC payment setups
 * are serialized to XML and written through stored procedures, and AMC invoice lists are read into
 * DataTables. The write methods follow one pattern: a public entry point forwards to a private
 * worker. That worker resets the ref outputs, runs the procedure and reports failure through
 * retVal (-1 for SQL errors, -2 otherwise) and errorDescription instead of throwing. The two
 * BindInvoice overloads differ, because they let every exception reach the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CRM.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Common;

namespace CRM.Dal
{
    public class Dal_PaymentTerms
    {
        #region New AMC Payterms
        /// <summary>
        ///  Insert AMC PayTerms 
        /// </summary>
        public static void InsertAMCPayMentRecord(AMCPaymentTerms[] objTerms, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Forwards unchanged. Insert and update share the procedure proc_InsertAMCPayTerms and
            // differ only in the @EOprn code.
            InsertAMCPayTerms(objTerms, ref retVal, ref affectedRecords, ref errorDescription);
        }


        private static void InsertAMCPayTerms(AMCPaymentTerms[] objTerms, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serialized before the try, so a null objTerms throws to the caller rather than
            // setting retVal.
            string s = CommonMethod.GetXML(objTerms, objTerms.GetType());


            try
            {


                Database database = DatabaseFactory.CreateDatabase();

                // The using block disposes the connection on every path. Close is reached only
                // when the procedure succeeds.
                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("proc_InsertAMCPayTerms");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    database.AddInParameter(StoreProcedure, "@AMCPayTerms", DbType.Xml, s);                    
                    // The code is hard-coded to "I". UpdateAMCPayTerms sends the same XML
                    // parameter with "U" to the same procedure.
                    database.AddInParameter(StoreProcedure, "@EOprn", DbType.String, "I");
                    // This is the count reported by the server, or -1 if the procedure suppresses
                    // row counts. retVal staying 0 is the success signal.
                    affectedRecords = StoreProcedure.ExecuteNonQuery();
                    connection.Close();

                }


            }
            catch (SqlException e1)
            {
                // The exception detail is dropped, and only the fixed message and code reach the
                // caller.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex1)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;

            }
        }


        /// <summary>
        /// Any failure is rethrown to the caller, so an empty table always means no invoices.
        /// </summary>
        public static DataTable BindInvoice(int intCompany_Id, int intCompany_Accounting_Year_ID, int intLocation_ID)
        {
            DataTable dtbl = new DataTable();
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                // The adapter opens the closed connection for Fill and closes it again afterwards,
                // which is why connection.Open is never called in this method.
                DbDataAdapter DBDataAdapter = database.GetDataAdapter();

                DbCommand StoreProcedure = null;
                StoreProcedure = database.GetStoredProcCommand("proc_BindInvoice");

                database.AddInParameter(StoreProcedure, "@intCompany_Id", DbType.Int32, intCompany_Id);

                database.AddInParameter(StoreProcedure, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);

                database.AddInParameter(StoreProcedure, "@intLocation_ID", DbType.Int32, intLocation_ID);

                // The command gets its connection only inside the using block, so the connection
                // is disposed as soon as Fill returns.
                using (DbConnection connection = database.CreateConnection())
                {
                    DBDataAdapter.SelectCommand = StoreProcedure;
                    DBDataAdapter.SelectCommand.Connection = connection;
                    DBDataAdapter.Fill(dtbl);
                }

                return dtbl;
            }
            catch (Exception ex)
            {

                // A bare throw keeps the original stack trace. The catch adds nothing else.
                throw;
            }
        }

        /// <summary>
        /// Date-range overload that reads AMC invoice terms from proc_BindAMCInvoiceTerms. Both
        /// dates are bound as DateTime, so no string formatting is involved.
        /// </summary>
        public static DataTable BindInvoice(DateTime frmDt, DateTime toDt, int intCompany_Id, int intCompany_Accounting_Year_ID, int intLocation_ID)
        {
            DataTable dtbl = new DataTable();
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                DbDataAdapter DBDataAdapter = database.GetDataAdapter();

                DbCommand StoreProcedure = null;
                StoreProcedure = database.GetStoredProcCommand("proc_BindAMCInvoiceTerms");

                database.AddInParameter(StoreProcedure, "@frmDate", DbType.DateTime, frmDt);
                database.AddInParameter(StoreProcedure, "@todate", DbType.DateTime, toDt);
                database.AddInParameter(StoreProcedure, "@intCompany_Id", DbType.Int32, intCompany_Id);
                database.AddInParameter(StoreProcedure, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                database.AddInParameter(StoreProcedure, "@intLocation_ID", DbType.Int32, intLocation_ID);

                using (DbConnection connection = database.CreateConnection())
                {
                    DBDataAdapter.SelectCommand = StoreProcedure;
                    DBDataAdapter.SelectCommand.Connection = connection;
                    DBDataAdapter.Fill(dtbl);
                }

                return dtbl;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        public static void UpdateAMCPayMentRecord(AMCPaymentTerms[] objTerms, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            UpdateAMCPayTerms(objTerms, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Identical to InsertAMCPayTerms except for the "U" code.
        /// </summary>
        private static void UpdateAMCPayTerms(AMCPaymentTerms[] objTerms, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serialized outside the try, as in the insert path.
            string s = CommonMethod.GetXML(objTerms, objTerms.GetType());


            try
            {


                Database database = DatabaseFactory.CreateDatabase();

                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("proc_InsertAMCPayTerms");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    
                    database.AddInParameter(StoreProcedure, "@AMCPayTerms", DbType.Xml, s);                    
                    database.AddInParameter(StoreProcedure, "@EOprn", DbType.String, "U");
                    affectedRecords = StoreProcedure.ExecuteNonQuery();
                    connection.Close();

                }


            }
            catch (SqlException e1)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex1)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;

            }
        }

        #endregion
        #region Payment Setup Task

        public static void InsertUpdateSP_PaymentTerms(Ent_PaymentTerms[] Ent_PayTrms, string SalesOrPurchase, string operation, ref int retVal, ref int affectedRecords, ref string errorDescription, string Payment_Related_ID)
        {
            Insert_SP_PaymentTerms(Ent_PayTrms, SalesOrPurchase, operation, ref retVal, ref affectedRecords, ref errorDescription, Payment_Related_ID);
        }

        private static void Insert_SP_PaymentTerms(Ent_PaymentTerms[] Ent_PayTrms, string SalesOrPurchase, string operation, ref int retVal, ref int affectedRecords, ref string errorDescription, string Payment_Related_ID)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;

            // These are created outside the try, so a configuration failure in CreateDatabase or
            // CreateConnection throws to the caller. Once past this point, the connection variable
            // is always assigned for the finally block.
            Database database = DatabaseFactory.CreateDatabase();
            DbConnection connection = database.CreateConnection();


            try
            {
                // Here serialization is inside the try, so a null or unserializable array becomes
                // retVal -2 rather than an exception.
                string s = CommonMethod.GetXML(Ent_PayTrms, Ent_PayTrms.GetType());
                DbCommand StoreProcedure = database.GetStoredProcCommand("Proc_InsertUpdate_SP_PayTerms");
                StoreProcedure.Connection = connection;
                connection.Open();
                database.AddInParameter(StoreProcedure, "@PaymTerm", DbType.Xml, s);
                database.AddInParameter(StoreProcedure, "@InstUpdt", DbType.String, operation);
                database.AddInParameter(StoreProcedure, "@SalesOrPurchaseOrAMC", DbType.String, SalesOrPurchase);
                database.AddInParameter(StoreProcedure, "@Payment_Related_Id", DbType.String, Payment_Related_ID);
                affectedRecords = database.ExecuteNonQuery(StoreProcedure);


            }
            catch (SqlException e1)
            {
                // Unlike the AMC methods, this path appends the exception message to
                // errorDescription.
                errorDescription = "Database error occur contact admin. " + e1.Message.ToString();
                retVal = -1;
            }
            catch (Exception ex1)
            {
                errorDescription = "System error occur contact admin. " + ex1.Message.ToString(); ;
                retVal = -2;
            }
            finally
            {
                // Runs on every path, including a failure before Open. Closing a connection that
                // is not open does not throw.
                connection.Close();
            }
        }
        #endregion
    }
}
