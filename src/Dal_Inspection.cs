/*
 * Saves inspection records and queries faulty-product details. Addrecords forwards to
 * Dboperations, which serializes the header and four detail arrays to XML, calls
 * proc_Inspection_Operation with an operation string and returns the scalar result as an int. Save
 * failures are reported through retVal and Errordescription, and the method returns 0. ViewRecord
 * instead returns null on any failure.
 */
using System;
using CRM.Entity;
using System.Data.SqlClient;
using Common;
using CRM.Common;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Xml.Serialization;
using System.Xml;

namespace CRM.Dal
{
 public class Dal_Inspection
    {
     /// <summary>
     /// ADD RECORDS
     /// </summary>
     public static int Addrecords(Ent_Inspection_Main IM, Ent_Inspection_Drec[] ID, Ent_Inspection_Faulty[] IF, Ent_Inspection_Account_Drec[] IA, Ent_Inspection_Faulty_Account_Drec[] IFA, ref int retVal, ref int affectedRec, ref string Errordescription, string Operation_Type)
        {
            // Dboperations takes the operation string between retVal and affectedRec, so the
            // arguments are reordered here.
            return Dboperations(IM, ID, IF, IA, IFA, ref retVal, Operation_Type, ref affectedRec, ref Errordescription);

        }
        private static int Dboperations(Ent_Inspection_Main IM, Ent_Inspection_Drec[] ID, Ent_Inspection_Faulty[] IF, Ent_Inspection_Account_Drec[] IA, Ent_Inspection_Faulty_Account_Drec[] IFA, ref int retVal, string Operation, ref int affectedRec, ref string Errordescription)

        {
            // The error text is cleared before the try block so that a successful call leaves it
            // empty. retVal is reset inside the try block.
            Errordescription = "";
            try
            {
                retVal = 0;
                int intid;
                // Serialization sits inside the outer try block, so a null array's
                // NullReferenceException becomes retVal -1 carrying that exception's message.
                string X_IM = CommonMethod.GetXML(IM, IM.GetType());
                string X_ID = CommonMethod.GetXML(ID, ID.GetType());
                string X_IF = CommonMethod.GetXML(IF, IF.GetType());
                string X_IA = CommonMethod.GetXML(IA, IA.GetType());
                string X_IFA = CommonMethod.GetXML(IFA, IFA.GetType());

                Database sqlDB = DatabaseFactory.CreateDatabase();
                // The connection is created before the inner try block so that its finally clause
                // can dispose it even when Open or the command fails. The outer catch then handles
                // the exception.
                DbConnection conn = sqlDB.CreateConnection();

                try
                {
                    DbCommand cmd = sqlDB.GetStoredProcCommand("proc_Inspection_Operation");
                    cmd.Connection = conn;
                    conn.Open();
                    sqlDB.AddInParameter(cmd, "@InsMain", DbType.Xml, X_IM);
                    sqlDB.AddInParameter(cmd, "@InsDrec", DbType.Xml, X_ID);
                    sqlDB.AddInParameter(cmd, "@InsFaulty", DbType.Xml, X_IF);
                    sqlDB.AddInParameter(cmd, "@InsAccountDrec", DbType.Xml, X_IA);
                    sqlDB.AddInParameter(cmd, "@FaultyAccDrec", DbType.Xml, X_IFA);                  
                    sqlDB.AddInParameter(cmd, "@Operation", DbType.String, Operation);

                    // ExecuteScalar returns the first column of the first row. If there are no
                    // rows it returns null, which converts to 0. A DBNull value instead throws
                    // InvalidCastException, which ends as retVal -1. A 0 return alone therefore
                    // does not show failure; check retVal.
                    intid = Convert.ToInt32(cmd.ExecuteScalar());
                    conn.Close();
                    return intid;
                }
                finally
                {
                    if (conn != null)
                        conn.Dispose();
                }
            }
            catch (Exception EX)
            {
                // Unlike the fixed messages used elsewhere, the raw exception message is handed
                // back to the caller.
                Errordescription = EX.Message.ToString();
                retVal = -1;
                return 0;
            }
        }

        /// <summary>
        /// VIEW RECORD
        /// </summary>
        public static DataSet ViewRecord(int intInspection_ID,string fromdate,string todate,int intCompany_Accounting_Year_Id ,int intLocation_Id, int intstatus,string datediff,string ledgername)
        {
            // The dates and datediff are sent as plain strings, so the procedure alone decides how
            // to read their format. On success every result set comes back in one DataSet. Any
            // exception yields null, and the message captured here is never returned to the
            // caller.
            string Errordescription = "";
            try
            {

                Database sqlDB = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = sqlDB.CreateConnection())
                {

                    DbCommand cmd = sqlDB.GetStoredProcCommand("Pro_Get_Faulty_Product_Details_demo");
                    cmd.Connection = conn;
                    conn.Open();

                    sqlDB.AddInParameter(cmd, "@intInspection_ID", DbType.Int32, intInspection_ID);
                    sqlDB.AddInParameter(cmd, "@fromdate", DbType.String, fromdate);
                    sqlDB.AddInParameter(cmd, "@todate", DbType.String, todate);
                    sqlDB.AddInParameter(cmd, "@intCompany_Accounting_Year_Id", DbType.Int32, intCompany_Accounting_Year_Id);
                    sqlDB.AddInParameter(cmd, "@intLocation_Id", DbType.Int32, intLocation_Id);
                    sqlDB.AddInParameter(cmd, "@intstatus", DbType.Int32, intstatus);
                    sqlDB.AddInParameter(cmd, "@datediff", DbType.String, datediff);
                    sqlDB.AddInParameter(cmd, "@ledgername", DbType.String, ledgername);
                    DataSet _ds = sqlDB.ExecuteDataSet(cmd);
                    conn.Close();
                    return _ds;
                }
            }
            catch (Exception Ex)
            {
                Errordescription = Ex.Message.ToString();
                return null;
            }           

        }

    }
}
