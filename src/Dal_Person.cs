/*
 * Saves a person's details by serializing the PersonalInformation object to XML and sending it to
 * proc_Insert_Person_Details, together with client, past-company, status and reason values, with
 * opr choosing the task. DLInsertUpdateRecord only forwards to DBOperation. DBOperation returns
 * "Success" if the procedure ran and otherwise the literal string "null", putting the failure code
 * and text in retval and errorDesc.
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
    public class Dal_Person
    {

        /// <summary>
        /// This field is static, so one value is shared by all callers in the process.
        /// </summary>
        private static string _user;
        public static string User
        {
            get { return Dal_Person._user; }
            set { Dal_Person._user = value; }
        }

        public static string DLInsertUpdateRecord(string pastCompanyName, string otherCopmayName, string reasons, int NewClientcode, int pastCompanycode, string Status, int rbstatus, PersonalInformation c, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {
            return DBOperation(pastCompanyName, otherCopmayName, reasons, NewClientcode, pastCompanycode, Status, rbstatus, c, ref affectedRec, ref retval, ref errorDesc, opr);
        }


        /// <summary>
        /// Unlike the other workers, this one does not reset the ref outputs, so retval and
        /// errorDesc keep the caller's values when the call succeeds.
        /// </summary>
        private static string DBOperation(string pastCompanyName, string otherCopmayName, string reasons, int NewClientcode, int pastCompanycode, string Status, int rbstatus, PersonalInformation c, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {
            // This is the literal text "null", not a null reference, and it remains unless
            // ExecuteNonQuery completes.
            string result = "null";
            try
            {

                // Serialization and CreateDatabase sit inside the outer try, so their failures
                // reach the outer catch below.
                string s = CommonMethod.GetXML(c, c.GetType());
                Database database = DatabaseFactory.CreateDatabase();

                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("proc_Insert_Person_Details");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    database.AddInParameter(StoreProcedure, "@PersonDetails", DbType.Xml, s);
                    database.AddInParameter(StoreProcedure, "@TaskOPrns", DbType.String, opr);
                    database.AddInParameter(StoreProcedure, "@newClientcode", DbType.Int32, NewClientcode);
                    database.AddInParameter(StoreProcedure, "@pastCompanycode", DbType.Int32, pastCompanycode);
                    database.AddInParameter(StoreProcedure, "@status", DbType.String, Status);
                    database.AddInParameter(StoreProcedure, "@rbstatus", DbType.String, rbstatus);
                    database.AddInParameter(StoreProcedure, "@pastCompanyName", DbType.String, pastCompanyName);
                    database.AddInParameter(StoreProcedure, "@otherCopmayName", DbType.String, otherCopmayName);
                    database.AddInParameter(StoreProcedure, "@reasons", DbType.String, reasons);
                    // This inner try covers execution only: SQL errors give -1 and other errors
                    // give -2, each with the exception message appended.
                    try
                    {
                        affectedRec = StoreProcedure.ExecuteNonQuery();
                        result = "Success";
                    }
                    catch (SqlException ex)
                    {
                        retval = -1;
                        errorDesc = "DB Error : " + ex.Message.ToString();

                    }
                    catch (Exception e)
                    {

                        retval = -2;
                        errorDesc = "System Error : " + e.Message.ToString();

                    }
                    finally
                    {
                        // Closes the connection on every execution path, and the enclosing using
                        // block disposes it afterwards.
                        connection.Close();
                    }

                }

                return result;
            }
            catch (Exception a)
            {
                string s = a.Message.ToString();
                errorDesc = "System error occur contact admin";
                retval = -2;
                return result;
            }
        }
    }
}
