/*
 * Saves a best-rate selection by serializing a master object and its vendor-product array to two
 * XML strings. Both are passed, with an operation code, to one stored procedure, and AddRecord
 * fixes that code to "I". The procedure's first value is the result, and failures are reported
 * through the ref arguments rather than as exceptions.
 */
using System;
using CRM.Entity;
using CRM.Common;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
namespace CRM.Dal
{
    public class DLRateSelection
    {
        public static int AddRecord(BestRateSelectionMaster bo, BestRate_VendorProductAlloted[] bod, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", bo,bod, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static int DBOperations(string operationType, BestRateSelectionMaster bo, BestRate_VendorProductAlloted[] bod, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The ref outputs are reset first, so a caller that reuses its variables never sees
            // values left from an earlier call.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int returnval = 0;

            // Serialization runs before the try, so a null bo or bod throws from GetType straight
            // to the caller instead of setting retVal.
            string MainXml = CommonMethod.GetXML(bo, bo.GetType());
            string Detailxml = CommonMethod.GetXML(bod, bod.GetType());
            try
            {
                
                Database SQCDb = DatabaseFactory.CreateDatabase();
                using (DbConnection SQCConn = SQCDb.CreateConnection())
                {
                    DbCommand cmd;
                    cmd = SQCDb.GetStoredProcCommand("proc_Purchase_RateSelection_Operations");
                    cmd.Connection = SQCConn;
                    SQCConn.Open();
                    SQCDb.AddInParameter(cmd, "@xmlRateSelection", DbType.Xml, MainXml);
                    SQCDb.AddInParameter(cmd, "@xmlRateVendorSelection", DbType.Xml, Detailxml);
                    SQCDb.AddInParameter(cmd, "@Oprn", DbType.String, operationType);
                   
                    // If the procedure returns no row, ExecuteScalar gives null and
                    // Convert.ToInt32 yields 0. A DBNull scalar throws InvalidCastException and
                    // ends in the general catch with retVal -2.
                    returnval = Convert.ToInt32(cmd.ExecuteScalar());
                    SQCConn.Close();

                }
                return returnval;
            }

            catch (SqlException)
            {
                // Because 0 is also a possible procedure result, retVal tells the outcomes apart:
                // 0 for success, -1 for a SQL error and -2 for any other error.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return 0;
            }

            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return 0;
            }
        }
    }
}
