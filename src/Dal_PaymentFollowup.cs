/*
 * Reads purchase and bill details for payment follow-up and saves payment entries. Most readers
 * fill a DataSet through a data adapter; the bill-total lookup returns a live IDataReader instead.
 * pro_Get_Purchase_Order_Details serves two lookups, selected by @Decider 1 or 0. Saving
 * serializes a header, detail lines and payment references to XML and passes them with an
 * operation code to Proc_InsertUpdatePayments. Error handling differs by method: some return null,
 * one rethrows, and others report through ref parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CRM.Entity;
using Common;
using CRM.Common;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;
using System.Xml;

namespace CRM.Dal
{
    public class Dal_PaymentFollowup
    {
        #region Public Methods

     

        public static DataSet GetPaymentforGr(int Id)
        {

            DataSet objds = new DataSet(); ;
            try
            {
                string SPName = "pro_Get_Purchase_Order_Details";
                Database sqlDB = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdaptor = sqlDB.GetDataAdapter();
                DbCommand cmd1 = sqlDB.GetStoredProcCommand(SPName);
                // An int is bound to a string-typed parameter, so the provider sends it as text;
                // for example, 42 is sent as "42".
                sqlDB.AddInParameter(cmd1, "@BillNo", DbType.String, Id);
                sqlDB.AddInParameter(cmd1, "@Decider", DbType.Int32,1);
                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    dbAdaptor.SelectCommand = cmd1;
                    dbAdaptor.SelectCommand.Connection = conn;
                    dbAdaptor.Fill(objds);
                }
                return objds;
            }
           
            catch (Exception ex)
            {
                string error = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Getting Order Details
        /// </summary>
        /// <param name="PurchaseId">Bill number of the purchase</param>
        /// <returns></returns>
        public static DataSet Get_DetailsForPurchase(string PurchaseId)
        {

            // Runs the purchase lookup with @Decider 0 and the bill number as text. Failures are
            // rethrown unchanged, so callers get the original exception.
            DataSet dsDetails = new DataSet();
            try
            {
                string SPName = "pro_Get_Purchase_Order_Details";
                Database sqlDB = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdaptor = sqlDB.GetDataAdapter();
                DbCommand cmd1 = sqlDB.GetStoredProcCommand(SPName);
                sqlDB.AddInParameter(cmd1, "@BillNo", DbType.String, PurchaseId);
                sqlDB.AddInParameter(cmd1, "@Decider", DbType.Int32,0);

                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    dbAdaptor.SelectCommand = cmd1;
                    dbAdaptor.SelectCommand.Connection = conn;
                    dbAdaptor.Fill(dsDetails);
                }
                return dsDetails;
            }
            catch (Exception Ex)
            {
                string details = Ex.Message.ToString();
                details = "System error occur contact admin";
                throw;
            }
        }




        /// <summary>
        /// Get Details for Bill No From Purchase
        /// </summary>
        public static DataSet Get_DetailsForBillNo(Ent_PaymentFollowGetBillDetails ent, ref int retVal, ref int affectedRecords, ref string errorDesc)
        {
            // On failure this returns the DataSet as it stands, empty or partly filled, with
            // retVal -2 and a fixed message. On success retVal, affectedRecords and errorDesc are
            // left untouched, so callers must initialize them.
            DataSet objds = new DataSet();
            try
            {
                string SPName = "Get_DetailsForBILLNO";
                // The entity travels as one XML parameter, so its serialized shape must match what
                // Get_DetailsForBILLNO reads.
                string billnodetails = CommonMethod.GetXML(ent, ent.GetType());
                Database sqlDB = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdaptor = sqlDB.GetDataAdapter();
                DbCommand cmd1 = sqlDB.GetStoredProcCommand(SPName);
                sqlDB.AddInParameter(cmd1, "@BILNOxml", DbType.Xml, billnodetails);

                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    dbAdaptor.SelectCommand = cmd1;
                    dbAdaptor.SelectCommand.Connection = conn;
                    dbAdaptor.Fill(objds);
                }
                return objds;
            }
            catch (Exception EX)
            {

                string message = EX.Message.ToString();
                errorDesc = "System error occur contact admin";
                retVal = -2;
                return objds;
            }
        }


        /// <summary>
        /// Getting Paid,Total Amount
        /// </summary>
        /// <returns></returns>
        public static IDataReader Get_TotalAmountOFBill(int InvoiceID,string SalesOrPurchase, int CompanyID, ref string ErrorDesc)
        {
            // Stays null if anything fails before ExecuteReader. The catch then returns null and
            // puts the message in ErrorDesc.
            IDataReader dReader = null;
            try
            {
                string SPName = "Get_TotalAmountOFBill";
                Database objData = DatabaseFactory.CreateDatabase();

                DbCommand dCmd = objData.GetStoredProcCommand(SPName);
                objData.AddInParameter(dCmd, "@InvoiceID", DbType.Int32, InvoiceID);
                objData.AddInParameter(dCmd, "@CompanyID", DbType.Int32, CompanyID);
                // SalesOrPurchase is passed as @InvType, the procedure's sales-or-purchase
                // selector.
                objData.AddInParameter(dCmd, "@InvType", DbType.String, SalesOrPurchase);
                using (DbConnection Con = objData.CreateConnection())
                {

                    // The caller owns the returned reader and must dispose it. The reader is only
                    // valid while it stays open.
                    dReader = objData.ExecuteReader(dCmd);
                }
                return dReader;
            }
            catch (Exception ex)
            {
                ErrorDesc = ex.Message.ToString();
                return dReader;
            }
        }

        #endregion

        public static string DLInsertUpdateRecord(string Opr, Payment_Reference[] PF, Ent_MstAmountFoll entMain, Ent_DrecAmountFoll[] entDrec, ref int retVal, ref int affectedRec, ref string errorDesc)
        {
            // Forwards unchanged. The returned string is "Success" or "Fail", and error details
            // come through the ref parameters.
            return DBOperation(Opr, PF, entMain, entDrec, ref retVal, ref affectedRec, ref errorDesc);
        }


        private static string DBOperation(string Opr, Payment_Reference[] PF, Ent_MstAmountFoll entMain, Ent_DrecAmountFoll[] entDrec,
                                                                                ref int retVal, ref int affectedRec, ref string errorDesc)
        {
            // Starts as "Fail" and becomes "Success" only after ExecuteNonQuery returns without
            // throwing.
            string retValue = "Fail";
            try
            {
                // Serialization, database creation and Open are covered only by the outer catch. A
                // null argument there gives retVal -2 with a fixed message.
                string DetMainfoll = CommonMethod.GetXML(entMain, entMain.GetType());
                string DetDrecfoll = CommonMethod.GetXML(entDrec, entDrec.GetType());
                string DetRef = CommonMethod.GetXML(PF, PF.GetType());
                Database sqlDB = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    DbCommand cmd = sqlDB.GetStoredProcCommand("Proc_InsertUpdatePayments");
                    cmd.Connection = conn;
                    conn.Open();
                    sqlDB.AddInParameter(cmd, "@xmlMain", DbType.Xml, DetMainfoll);
                    sqlDB.AddInParameter(cmd, "@xmlDrec", DbType.Xml, DetDrecfoll);
                    sqlDB.AddInParameter(cmd, "@xmlRef", DbType.Xml, DetRef);
                    sqlDB.AddInParameter(cmd, "@operation", DbType.String, Opr);
                    try
                    {
                        // Errors during execution are caught here instead. A SqlException gives
                        // retVal -1 with a "DB Error : " prefix; any other exception gives -2 with
                        // "System Error : ", and both keep the exception message.
                        affectedRec = cmd.ExecuteNonQuery();
                        retValue = "Success";
                    }
                    catch (SqlException EX)
                    {
                        retVal = -1;
                        errorDesc = "DB Error : " + EX.Message.ToString();
                    }
                    catch (Exception EX)
                    {
                        retVal = -2;
                        errorDesc = "System Error : " + EX.Message.ToString();
                    }
                    finally
                    {
                        // Closes the connection whether execution succeeded or failed, and the
                        // using block disposes it afterwards.
                        conn.Close();
                    }
                }
                // On success retVal and errorDesc are left as the caller passed them, so they need
                // initializing beforehand.
                return retValue;
            }
            catch (Exception EX)
            {
                string message = EX.Message.ToString();
                errorDesc = "System error occur contact admin";
                retVal = -2;
                return retValue;
            }
        }
    }
}
