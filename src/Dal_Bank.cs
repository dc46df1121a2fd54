/*
 * Sends an array of bank records as XML, together with a ledger id and an operation code, to one
 * stored procedure, and reports the outcome through a string result and ref outputs.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class Dal_Bank
    {
        #region"properties"

        public static string user { get; set; }

        #endregion

        #region "insert,update and delete"

        /// <summary>
        /// Public entry point; it forwards every argument unchanged, with opr passed through as the
        /// operation code.
        /// </summary>
        public static string DLInsertUpdateRecord(int ledgerid,Bank_Master[] b, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {

            return DbOperation(ledgerid, b, ref affectedRec, ref retval, ref errorDesc, opr);

        }
        
        #endregion

        #region "Database Operations"

        /// <summary>
        /// Returns "success" only when ExecuteNonQuery finishes, otherwise null. Errors in the
        /// execute step give retval -1 or -2, with the exception message in errorDesc. Errors
        /// earlier, such as a null array in GetXML or a failed Open, reach the outer catch and give
        /// -2 with a fixed message. retval is assigned only on those failure paths, so on success
        /// it keeps the caller's value.
        /// </summary>
        private static string DbOperation(int ledgerid, Bank_Master[] b, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {
            string result = null;

            try
            {
                String strXml = CommonMethod.GetXML(b, b.GetType());
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbConnection dbConn;
                using (dbConn = db.CreateConnection())
                {
                    DbCommand dbComm = db.GetStoredProcCommand("mst_BankProcedure");
                    dbComm.Connection = dbConn;
                    dbConn.Open();
                    db.AddInParameter(dbComm, "@BankDetails ", DbType.Xml, strXml);
                    db.AddInParameter(dbComm, "@TaskOPrns", DbType.String, opr);
                    db.AddInParameter(dbComm, "@intLedgerId", DbType.Int32, ledgerid);
                    try
                    {
                        // ExecuteNonQuery can report -1 here when the procedure turns off row
                        // counting.
                        affectedRec = dbComm.ExecuteNonQuery();
                        result = "success";

                    }
                    catch (System.Data.SqlClient.SqlException sqle)
                    {
                        retval = -1;
                        errorDesc = "DB Error :" + sqle.Message.ToString();
                    }
                    catch (Exception exp)
                    {
                        retval = -2;
                        errorDesc = "System Error :" + exp.Message.ToString();
                    }
                    finally
                    {
                        dbConn.Close();

                    }
                }
                return result;
            }
            catch (Exception exp)
            {
                string err = exp.Message.ToString();
                errorDesc = "system error occur contact admin";
                retval = -2;
                return result;
            }
        }
        #endregion
    }
}
