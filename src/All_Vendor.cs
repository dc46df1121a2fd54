/*
 * Sends an array of Vendor_Demo records as one XML document, together with an operation code, to
 * the Venders_InsertUpdate stored procedure. It reports the outcome through ref arguments and a
 * returned status string. DLInsertUpdateRecord is the public entry point and only forwards to
 * DbOperation.
 */
using System.Data.Common;
using CRM.Common;
using CRM.Entity;
using System;

namespace CRM.Dal
{
    public class All_Vendor
    {
        /// <summary>
        /// Static, so a single value is shared by every caller and thread in the process.
        /// </summary>
        private static string _user;

        public static string user
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public static string DLInsertUpdateRecord(Vendor_Demo[] v, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {
            return DbOperation(v, ref affectedRec, ref retval, ref errorDesc, opr);
        }

        private static string DbOperation(Vendor_Demo[] v, ref int affectedRec, ref int retval, ref string errorDesc, string opr)
        {
            // Stays null unless ExecuteNonQuery returns, so the returned status is null on every
            // failure path and "success" only after the procedure ran. retval and errorDesc are
            // written only on failure, so on success they keep whatever the caller passed in.
            string status = null;

            try
            {
                // To convert all incoming data to xml data
                string xmlVendorDetails = CommonMethod.GetXML(v, v.GetType());

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                   Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection conn = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("Venders_InsertUpdate");
                    comd.Connection = conn;
                    // Open sits outside the inner try. A failed open therefore lands in the outer
                    // catch with the generic message and retval -2, as does a null v at the
                    // serialization above.
                    conn.Open();
                    database.AddInParameter(comd, "@vendorDetails ", System.Data.DbType.Xml, xmlVendorDetails);
                    database.AddInParameter(comd, "@TaskOPrns", System.Data.DbType.String, opr);
                    try
                    {
                        affectedRec = comd.ExecuteNonQuery();
                        status = "success";

                    }
                    catch (System.Data.SqlClient.SqlException exSql)
                    {
                        retval = -1;
                        errorDesc = "DB Error :" + exSql.Message.ToString();

                    }
                    catch (System.Exception ex)
                    {
                        retval = -2;
                        errorDesc = "System Error :" + ex.Message.ToString();

                    }
                    finally
                    {
                        conn.Close();
                    }
                }

                return status;
            }
            catch (Exception ex)
            {
                string exMess = ex.Message.ToString();
                errorDesc = "system error occur contact admin";
                retval = -2;
                return status;

            }

        }
    }
}
