/*
 * Saves an AMC invoice as three XML documents, the header, the product lines and the amount lines,
 * passed with an operation letter to Proc_InsUpdate_AMCInvoice in a single call. InsertRecord
 * fixes the letter to I. DBOperation is public too, so other letters can be passed to it directly.
 * Results come back only through the ref arguments.
 */
using System.Data.Common;
using CRM.Common;
using CRM.Entity;
using System;

namespace CRM.Dal
{
    public class DLAMCInvoice
    {
        public static void InsertRecord(Enty_AMC_Invoice MainInvTab, Enty_AMC_Invoice_Product[] PrdInvTab, Enty_AMC_Invoice_Account[] AmtInvTab, 
                                      ref int retVal, ref int affectedRec, ref string errorDesc)
        {
            DBOperation("I", MainInvTab, PrdInvTab, AmtInvTab, ref retVal, ref affectedRec, ref  errorDesc);
        }

        public static void DBOperation(string opertnType, Enty_AMC_Invoice MainInvTab, Enty_AMC_Invoice_Product[] PrdInvTab, Enty_AMC_Invoice_Account[] AmtInvTab, 
                                       ref int retVal, ref int affectedRecords, ref string errorDesc)
        {
            errorDesc = "";
            affectedRecords = 0;
            retVal = 0;
            // All three GetType calls run before the try, so a null header or array throws
            // NullReferenceException to the caller instead of setting retVal.
            string XmlMainTable = CommonMethod.GetXML(MainInvTab, MainInvTab.GetType());
            string XmlProdTable = CommonMethod.GetXML(PrdInvTab, PrdInvTab.GetType());
            string XmlAmtTable = CommonMethod.GetXML(AmtInvTab, AmtInvTab.GetType());

            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                   Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection conn = database.CreateConnection())
                {
                    DbCommand comm = database.GetStoredProcCommand("Proc_InsUpdate_AMCInvoice");
                    comm.Connection = conn;
                    conn.Open();
                    database.AddInParameter(comm, "@MainTable", System.Data.DbType.Xml, XmlMainTable);
                    database.AddInParameter(comm, "@ProdTable", System.Data.DbType.Xml, XmlProdTable);
                    database.AddInParameter(comm, "@AmtTable", System.Data.DbType.Xml, XmlAmtTable);
                    database.AddInParameter(comm, "@operation", System.Data.DbType.String, opertnType);
                    try
                    {
                        // On success retVal stays 0 and errorDesc stays empty from the resets
                        // above. affectedRecords holds ExecuteNonQuery's count, which is -1 if the
                        // procedure suppresses row counts.
                        affectedRecords = comm.ExecuteNonQuery();
                        conn.Close();
                    }
                    catch (System.Data.SqlClient.SqlException sqlEx)
                    {
                        retVal = -1;
                        // Inner failures keep the exception text in errorDesc. Failures before the
                        // command runs, such as opening the connection, reach the outer catch and
                        // get only a generic message with retVal -2.
                        errorDesc = "DB Error : " + sqlEx.Message.ToString();
                    }
                    catch (System.Exception ex)
                    {
                        retVal = -2;
                        errorDesc = "System Error : " + ex.Message.ToString();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                string exMess = ex.Message.ToString();
                errorDesc = "System error occur contact admin";
                retVal = -2;
            }
        }
    }
}
