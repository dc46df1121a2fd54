/*
 * Saves production batch entries together with their raw material components: both arrays are
 * serialized to XML and sent with an "I" or "U" code to
 * Proc_Insertupdate_ProductionBatchEntrymain. AddRecord and ModifyRecord only choose the code. The
 * shared worker returns the procedure's scalar result and reports failures through retVal and
 * errorDescription.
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
    public class Dal_mnf_prod_report_entry
    {
        /// <summary>
        /// This field is static, so one value is shared by all callers in the process.
        /// </summary>
        private static string _user;
        public static string User
        {
            get { return Dal_mnf_prod_report_entry._user; }
            set { Dal_mnf_prod_report_entry._user = value; }
        }

        #region Sales Receipt InsertUpdate
        public static int AddRecord(Ent_mnf_prod_report_entry[] ESD, Ent_mnf_RawMaterial_entry[] ERM, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", ESD, ERM, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int ModifyRecord(Ent_mnf_prod_report_entry[] ESD, Ent_mnf_RawMaterial_entry[] ERM, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", ESD, ERM, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Returns the first column of the first row the procedure produces, converted to int. On
        /// any failure in the database step it returns 0 and sets retVal to -1 or -2.
        /// </summary>
        private static int DBOperations(string operationType, Ent_mnf_prod_report_entry[] ESD, Ent_mnf_RawMaterial_entry[] ERM, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int temp;
            // Serialized before the try, so a null array throws to the caller.
            string batchEntryXml = CommonMethod.GetXML(ESD, ESD.GetType());
            string rawMaterialXml = CommonMethod.GetXML(ERM, ERM.GetType());
            try
            {
                Database database = DatabaseFactory.CreateDatabase();

                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("Proc_Insertupdate_ProductionBatchEntrymain");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    database.AddInParameter(StoreProcedure, "@xmlBatchEntry", DbType.Xml, batchEntryXml);
                    database.AddInParameter(StoreProcedure, "@xmlComponentEntry", DbType.Xml, rawMaterialXml);
                    database.AddInParameter(StoreProcedure, "@EOprn", DbType.String, operationType);
                    // Convert.ToInt32 turns a null scalar (no rows) into 0, while a DBNull value
                    // throws and is reported as -2.
                    temp = Convert.ToInt32(StoreProcedure.ExecuteScalar());
                    connection.Close();
                    return temp;
                }

            }
            catch (SqlException e1)
            {
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception ex1)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;

            }
        }
        #endregion
    }
}
