/*
 * Reads the payment follow-up report for a date range from the GetAmountFollowup procedure into a
 * DataSet, reporting failures through retVal and errorDescription rather than throwing.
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
    public class PaymentFollowReport
    {
        #region AccountInfoReport

        public static DataSet GetPaymentFollow_Details(string DateTo, string DateFrom, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DataSet ReportDetails = new DataSet();
            try
            {
                Database database = DatabaseFactory.CreateDatabase();
                DbDataAdapter DBDataAdapter = database.GetDataAdapter();

                DbCommand StoreProcedure = null;
                StoreProcedure = database.GetStoredProcCommand("GetAmountFollowup");
                database.AddInParameter(StoreProcedure, "@DateFrom", DbType.String, DateFrom);
                database.AddInParameter(StoreProcedure, "@DateTO", DbType.String, DateTo);

                using (DbConnection connection = database.CreateConnection())
                {
                    DBDataAdapter.SelectCommand = StoreProcedure;
                    DBDataAdapter.SelectCommand.Connection = connection;
                    // Fill opens and closes the connection itself and fills one table per result
                    // set.
                    DBDataAdapter.Fill(ReportDetails);

                }


            }
            catch (SqlException e1)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;

            }
            finally
            {

            }
            // Returned on every path, so after a failure the caller gets an empty or partly filled
            // DataSet and must check retVal.
            return ReportDetails;
        }


        #endregion

    }
}
