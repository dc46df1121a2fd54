/*
 * Sends an array of Item_Entity objects as one XML parameter, together with an operation code, to
 * a stored procedure. The outcome comes back as a string: "success" when execution finished,
 * otherwise null. The error code and text are set through the ref arguments. DLInsertUpdate only
 * passes its arguments on to DBOperation.
 */
using System;
using CRM.Common;
using CRM.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace CRM.Dal
{
    public class Dal_Item
    {
        private static string _user;
        public static string user
        {
            get { return _user; }
            set { _user = value; }
        }
        public static string DLInsertUpdate(Item_Entity[] i, ref int affectedrec, ref string errorDesc, ref int retval,string opr)
        {

            return DBOperation(i,ref affectedrec, ref errorDesc, ref retval,opr);
        }
        private static string DBOperation(Item_Entity[] i, ref int affectedrec, ref string errorDesc, ref int retval,string opr)
        {
            // The result stays null unless ExecuteNonQuery completes, so a null return always
            // comes with retval and errorDesc set by one of the catches.
            string result=null;
            try
            {
                
                string ItemXML = CommonMethod.GetXML(i, i.GetType());
              
                Database CRMDb = DatabaseFactory.CreateDatabase();
                using (DbConnection CRMConn = CRMDb.CreateConnection())
                {
                    DbCommand SQCComm = CRMDb.GetStoredProcCommand("Proc_GetItemDetail_For_Image_new");
                    SQCComm.Connection = CRMConn;
                    CRMConn.Open();
                    CRMDb.AddInParameter(SQCComm, "@Item", DbType.Xml, ItemXML);
                    CRMDb.AddInParameter(SQCComm, "@TaskOPrns", DbType.String, opr);
                    
                    try
                    {
                        // affectedrec receives the count ExecuteNonQuery reports. That count is -1
                        // when the procedure runs no insert, update or delete, or when it uses SET
                        // NOCOUNT ON.
                        affectedrec = SQCComm.ExecuteNonQuery();

                        result = "success";
                    }

                    catch (SqlException ex)
                    {
                        // The inner catches cover only the execution and append the exception
                        // message to errorDesc. The finally block closes the connection in every
                        // case.
                        retval = -1;
                        errorDesc = "DB.Error:" + ex.Message.ToString();

                    }

                    catch (Exception ex)
                    {
                        retval = -2;
                        errorDesc = "system error" + ex.Message.ToString();
                    }
                    finally { CRMConn.Close(); }
                }
                
                return result;

            }


            catch (Exception ex)
            {
                string err = ex.Message.ToString();
                // The outer catch handles failures before execution, such as serialization,
                // creating the database object or opening the connection, with a fixed message and
                // retval -2. A null array lands here too, because i.GetType() runs inside the try.
                errorDesc = "system error occur contact admin";
                retval = -2;
                return result;
            }
        }
    }
}
