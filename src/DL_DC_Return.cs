/*
 * Saves a return document made of a header, its detail lines and its account lines. Each part is
 * serialized to XML, and all three go with an operation code to one stored procedure. AddRecord
 * and UpdateRecord differ only in passing "I" or "U". Results come back through ref parameters
 * instead of exceptions.
 */
using System;
using CRM.Entity;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Common;

namespace CRM.Dal
{
    public class DL_DC_Return
    {
        public static void AddRecord(DC_Return_Main DCRM, DC_Return_Drec[] DCRD, DC_Return_Account_Drec[] DCAD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("I", DCRM, DCRD, DCAD, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void UpdateRecord(DC_Return_Main DCRM, DC_Return_Drec[] DCRD, DC_Return_Account_Drec[] DCAD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("U", DCRM, DCRD, DCAD, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static void DBOperations(string operationType, DC_Return_Main DCRM, DC_Return_Drec[] DCRD, DC_Return_Account_Drec[] DCAD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The outputs are reset first so that reused variables never carry an earlier call's
            // result. On success retVal stays 0.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;

            // Serialization runs before the try block. A null argument therefore makes GetType
            // throw NullReferenceException straight to the caller instead of setting retVal to -2.
            string DCReturnMain = CommonMethod.GetXML(DCRM, DCRM.GetType());
            string DCReturnDrec = CommonMethod.GetXML(DCRD, DCRD.GetType());
            string DCReturnAcc_Drec = CommonMethod.GetXML(DCAD, DCAD.GetType());
           
            try
            {
                Database sqlDB = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    DbCommand cmd = sqlDB.GetStoredProcCommand("CRM_DC_Return_Operations");
                    cmd.Connection = conn;
                    conn.Open();
                    sqlDB.AddInParameter(cmd, "@DC_Return_Main", DbType.Xml, DCReturnMain);
                    sqlDB.AddInParameter(cmd, "@DC_Return_Drec", DbType.Xml, DCReturnDrec);
                    sqlDB.AddInParameter(cmd, "@DC_Return_Acc_Drec", DbType.Xml, DCReturnAcc_Drec);                   
                    sqlDB.AddInParameter(cmd, "@TaskOprns", DbType.String, operationType);
                  
                    // This holds the rows-affected count from ExecuteNonQuery, which is -1 if the
                    // procedure turns NOCOUNT on.
                    affectedRecords = cmd.ExecuteNonQuery();
                    conn.Close();

                }
            }
            catch (SqlException)
            {
                // Only a fixed message reaches the caller, and the exception detail is dropped.
                // retVal is -1 for database errors and -2 for anything else.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }
    }
}
