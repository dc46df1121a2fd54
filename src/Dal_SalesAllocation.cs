/*
 * Saves sales allocation headers and their detail rows through a stored procedure that handles
 * both insert and update. AddRecord and ModifyRecord pass "I" or "U" to DBOperations, which
 * serializes both arrays to XML and runs the procedure once. DBOperations returns the procedure's
 * scalar result as an int; on failure it sets retVal and errorDescription and returns 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Xml;
using CRM.Common;
using CRM.Entity;

namespace CRM.Dal
{
    public class Dal_SalesAllocation
    {
        /// <summary>
        /// Static, so one value is shared across every caller in the process.
        /// </summary>
        private static string sUser;
        public static string User
        {
            get { return sUser; }
            set { sUser = value; }
        }
        public static int AddRecord(Ent_Sales_Allocation [] ESA,Ent_Sales_Allocation_drec[] ESD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

            return DBOperations("I", ESA, ESD, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int ModifyRecord(Ent_Sales_Allocation[] ESA,Ent_Sales_Allocation_drec[] ESD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", ESA, ESD, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static int DBOperations(string operationType, Ent_Sales_Allocation[] ESA, Ent_Sales_Allocation_drec[] ESD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int SalesAllocationNoIs;
            // Serialization sits outside the try, so a null ESA or ESD throws to the caller
            // instead of setting retVal.
            string xmlSalesAllocationMain = CommonMethod.GetXML(ESA, ESA.GetType());
            string xmlSalesAllocationDrec = CommonMethod.GetXML(ESD, ESD.GetType());
            Database crmMainDB;
            try
            {
                crmMainDB = DatabaseFactory.CreateDatabase();
                using (DbConnection connection = crmMainDB.CreateConnection())
                {
                    DbCommand dbCommand;

                    dbCommand = crmMainDB.GetStoredProcCommand("Proc_Sales_Allocation_Insert_Update");
                    dbCommand.Connection = connection;
                    connection.Open();
                    crmMainDB.AddInParameter(dbCommand, "@xmlSalesAllocationMain", DbType.Xml, xmlSalesAllocationMain);
                    crmMainDB.AddInParameter(dbCommand, "@xmlSalesAllocationDrec", DbType.Xml, xmlSalesAllocationDrec);
                    crmMainDB.AddInParameter(dbCommand, "@EOprn", DbType.String, operationType);
                    // A null scalar converts to 0; a DBNull scalar throws and is caught below as a
                    // system error with retVal -2.
                    SalesAllocationNoIs = Convert.ToInt32(dbCommand.ExecuteScalar());
                    connection.Close();
                    return SalesAllocationNoIs;
                }
            }
            catch (SqlException )
            {
                // -1 marks a SQL Server error and -2 any other exception; the exception detail is
                // dropped and only the generic text reaches the caller.
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;
            }
        }


       
    }
}
