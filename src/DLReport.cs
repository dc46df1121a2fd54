/*
 * Fetches data for printed reports (quotations, sales orders, sales DC, goods receipts, invoices,
 * purchase orders, service and installation records, and complaints), each through one stored
 * procedure. Every method follows the same steps: create the database from configuration, build
 * the procedure command, bind parameters, then let a data adapter fill a new DataSet or DataTable
 * over a fresh connection. No exception reaches the caller. Every catch returns the container
 * created at the start, so a failure looks like an empty or partly filled result. Two methods
 * choose their procedure from a type string of "CMS" or "CRM".
 */
using System;
using System.Web;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CRM.Dal
{
    public class DLReport
    {
        public static DataSet GetQuotationReport(int intquotationid, string type)
        {
            DataSet ds = new DataSet();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = null;
                if (type == "CMS")
                {
                    cmd = db.GetStoredProcCommand("AMCQuotation_Report");
                }
                else if (type == "CRM")
                {
                    cmd = db.GetStoredProcCommand("CRM_GetQuotationDetailsForReport");
                }
                db.AddInParameter(cmd, "@intQuotationId", DbType.Int32, intquotationid);
                // Fill opens the closed connection, reads every result set into ds and closes it
                // again; the using block then disposes the connection.
                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                // The DataSet is returned even after a failure, so callers cannot tell an error
                // from a quotation with no rows.
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
        }

        public static DataSet GetQuotationReport(int id, string type, int vendorId, string vcrvendorCode)
        {
            DataSet ds = new DataSet();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("PurchaseQuotationReport");
                db.AddInParameter(cmd, "@id", DbType.Int32, id);
                db.AddInParameter(cmd, "@RateType", DbType.String, type);
                db.AddInParameter(cmd, "@intVendorId", DbType.Int32, vendorId);
                db.AddInParameter(cmd, "@vcrVendorcode", DbType.String, vcrvendorCode);
                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
        }

        /// <summary>
        /// Reads the sales order report for one id from CRM_SalesOrderReport; a failure returns the
        /// empty DataSet.
        /// </summary>
        public static DataSet GetSalesOrderDetails(int SalesOrderId)
        {
            DataSet ds = new DataSet();

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("CRM_SalesOrderReport");
                db.AddInParameter(cmd, "@intSalesOrderId", DbType.Int32, SalesOrderId);

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }

        }

        /// <summary>
        /// Only the general Exception is caught here, which also covers SqlException, so the result
        /// matches the methods with two catch blocks.
        /// </summary>
        public static DataSet GetDCReport(int DcId)
        {
            DataSet ds = new DataSet();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("SalesDCReport");
                db.AddInParameter(cmd, "@DCID", DbType.Int32, DcId);
               

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
        }
        /// <summary>
        /// Reads goods receipt note data for one invoice id with the same fill-and-return-on-error
        /// steps.
        /// </summary>
        public static DataSet GetGoodsReceiptReport(int invoiceId)
        {
            DataSet ds = new DataSet();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("GoodsReceiptNoteReport");
                db.AddInParameter(cmd, "@invoiceId", DbType.Int32, invoiceId);


                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
        }
        public static DataSet GetinvoiceReport(int invoiceId, string type)
        {
            DataSet ds = new DataSet();
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = null;
                if (type == "CRM")
                {
                    cmd = db.GetStoredProcCommand("CRM_SalesInvoiceReport");
                    db.AddInParameter(cmd, "@intInvoiceId", DbType.Int32, invoiceId);
                }
                else if (type == "CMS")
                {
                    cmd = db.GetStoredProcCommand("AMCInvoiceReport");
                    db.AddInParameter(cmd, "@intAMCId", DbType.Int32, invoiceId);
                }


                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
        }
        public static DataSet GetPurchaseOrderDetails(int purchaseOrderId)
        {
            DataSet ds = new DataSet();

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("PurchaseOrderReport");
                db.AddInParameter(cmd, "@purchaseOrderID", DbType.Int32, purchaseOrderId);

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return ds;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return ds;
            }

        }

        /// <summary>
        /// Fills a DataTable instead of a DataSet. Fill(DataTable) keeps only the first result set
        /// that ServiceReport returns.
        /// </summary>
        public static DataTable GetServiceDetails(int intServiceRecId)
        {
            DataTable dt = new DataTable();

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("ServiceReport");
                db.AddInParameter(cmd, "@intServRec_ID", DbType.Int32, intServiceRecId);

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(dt);
                }
                return dt;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return dt;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return dt;
            }

        }
        public static DataTable GetInstallationReport(int intServiceRecId)
        {
            DataTable dt = new DataTable();

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("CMS_InstallationReport");
                db.AddInParameter(cmd, "@intServRec_ID", DbType.Int32, intServiceRecId);

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(dt);
                }
                return dt;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return dt;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return dt;
            }

        }



        public static DataSet SerDetails(Int32 intCompany_Id, Int32 intCompany_Accounting_Year_ID, Int32 intLocation_ID, Int32 status, DateTime frmDate, DateTime toDate, string SType, string ID)
        {
            DataSet dataSet = new DataSet();


            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();

                DbCommand cmd = db.GetStoredProcCommand("proc_CMSComplaintReport");
                db.AddInParameter(cmd, "@intCompany_Id", DbType.Int32, intCompany_Id);
                db.AddInParameter(cmd, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                db.AddInParameter(cmd, "@intLocation_ID", DbType.Int32, intLocation_ID);
                db.AddInParameter(cmd, "@intCallStatus", DbType.Int32, status);
                db.AddInParameter(cmd, "@frmDate", DbType.DateTime, frmDate);
                db.AddInParameter(cmd, "@toDate", DbType.DateTime, toDate);
                db.AddInParameter(cmd, "@sType", DbType.String, SType);
                db.AddInParameter(cmd, "@id", DbType.String, ID);
                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(dataSet);
                }

                return dataSet;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return dataSet;
            }
        }
    }
}
