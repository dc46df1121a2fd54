/*
 * Runs two stock report stored procedures, one keyed by cost centre and one by consignee, each
 * filtered by accounting year and a from/to date range. Both methods build a command with four
 * typed parameters and let a data adapter fill the result over a new connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CRM.Entity.CMS.Entity;


namespace CRM.Dal
{
    /// <summary>
    /// Stock report queries. Each method returns what the adapter fills; any exception is
    /// rethrown, so an empty table always means no data.
    /// </summary>
    public class Dl_StockRpt
    {
        public static DataTable GetWarehousewiseStockDetails(int intCostCentreId, int intCompany_Accounting_Year_ID,DateTime frmDate,DateTime toDate)
        {         
            DataTable dt = new DataTable();            
            try
            {
                Database dbase = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = dbase.GetDataAdapter();
                DbCommand dbCommand = null;
               
                dbCommand = dbase.GetStoredProcCommand("proc_GetWarehousewiseStockReport");
                dbase.AddInParameter(dbCommand, "@intCostCentreId", DbType.Int32, intCostCentreId);
                dbase.AddInParameter(dbCommand, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                // The dates are sent as DbType.DateTime, so any time-of-day part in frmDate or
                // toDate also reaches the procedure.
                dbase.AddInParameter(dbCommand, "@frmDate", DbType.DateTime, frmDate);
                dbase.AddInParameter(dbCommand, "@toDate", DbType.DateTime, toDate);
                using (DbConnection connection = dbase.CreateConnection())
                {
                    da.SelectCommand = dbCommand;
                    da.SelectCommand.Connection = connection;
                    // Filling a DataTable keeps only the procedure's first result set; the adapter
                    // opens and closes the connection itself.
                    da.Fill(dt);
                }

                return dt;
            }
            catch (Exception)
            {
                // The original exception and its stack trace reach the caller unchanged.
                throw;
            }
        }
        public static DataSet GetLedgerwiseStockDetails(int intConsignee_Id, int intCompany_Accounting_Year_ID, DateTime frmDate, DateTime toDate)
        {
            // Unlike the warehouse report, this returns a DataSet, so each result set the
            // procedure produces is kept as its own table, named Table, Table1 and onward.
            DataSet dt = new DataSet();
            try
            {
                Database dbase = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = dbase.GetDataAdapter();
                DbCommand dbCommand = null;

                dbCommand = dbase.GetStoredProcCommand("proc_GetLedgerwiseStockReport");
                dbase.AddInParameter(dbCommand, "@intConsignee_Id", DbType.Int32, intConsignee_Id);
                dbase.AddInParameter(dbCommand, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                dbase.AddInParameter(dbCommand, "@frmDate", DbType.DateTime, frmDate);
                dbase.AddInParameter(dbCommand, "@toDate", DbType.DateTime, toDate);
                using (DbConnection connection = dbase.CreateConnection())
                {
                    da.SelectCommand = dbCommand;
                    da.SelectCommand.Connection = connection;
                    da.Fill(dt);
                }

                return dt;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
