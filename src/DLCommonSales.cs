/*
 * Runs the sales order report search by binding each field of the SOSearch filter to a parameter
 * of CRM_proc_Search_SO_For_Report and returning the procedure's result sets as one DataSet.
 */
using System;
using CRM.Entity;
using CRM.Common;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CRM.Dal
{
    public class DLCommonSales
    {
        /// <summary>
        /// sales search
        /// </summary>
        public static DataSet GetSOSearchResult(SOSearch sos)
        {
            Database Db = DatabaseFactory.CreateDatabase();

            DbCommand dbCmd = Db.GetStoredProcCommand("CRM_proc_Search_SO_For_Report");
            Db.AddInParameter(dbCmd,"@intConsignee_Id", DbType.Int32, sos.CustomerId);
            // The dates and the approval filter are sent as strings, so their format is whatever
            // the SOSearch fields hold, and the procedure interprets them.
            Db.AddInParameter(dbCmd,"@dtFromDate", DbType.String, sos.FromDate);
            Db.AddInParameter(dbCmd,"@dtToDate", DbType.String, sos.ToDate);
            Db.AddInParameter(dbCmd,"@SOStatus", DbType.Int32, sos.SOStatus);
            Db.AddInParameter(dbCmd,"@PendingApproveStatus", DbType.String, sos.Approval);
            Db.AddInParameter(dbCmd,"@intUserId", DbType.Int32, sos.ReportingId);
            Db.AddInParameter(dbCmd,"@ExpiryDays", DbType.Int32, sos.ExpiryDays);
            Db.AddInParameter(dbCmd,"@intItemId", DbType.Int32, sos.ItemId);
            Db.AddInParameter(dbCmd,"@intSizeId", DbType.Int32, sos.SizeId);
            Db.AddInParameter(dbCmd, "@intCompany_Id", DbType.Int32, sos.intCompanyID);
            Db.AddInParameter(dbCmd, "@intCompany_Accounting_Year_ID", DbType.Int32, sos.intCompany_Accounting_Year_ID);
            Db.AddInParameter(dbCmd, "@intLocation_ID", DbType.Int32, sos.intLocation_ID);

            // ExecuteDataSet opens and closes its own connection. Nothing is caught here, so
            // database errors reach the caller.
            return Db.ExecuteDataSet(dbCmd);
        }
    }
}
