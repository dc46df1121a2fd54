/*
 * Wraps stored procedures for purchase-side vendor, quotation and enquiry data, plus one
 * sales-enquiry search. Each read method builds a stored-procedure command against the default
 * Enterprise Library database, binds its arguments as typed input parameters, and fills a new
 * DataSet through the database's adapter. On any exception a read method returns null, so callers
 * must check for null. The two insert paths serialize an entity array to XML with
 * CommonMethod.GetXML and send it as one Xml parameter, reporting through ref arguments: retVal 0
 * on success, -1 for a SqlException, -2 for any other exception. Nothing is shared between calls,
 * because every method creates its own Database and connection.
 */
using System;

using System.Data;
using System.Data.Common; //ADO.NET
using System.Data.SqlClient; //ADO.NET SQL Server specific
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    /// <summary>
    /// Holds only static methods and no fields, so calls are independent of each other and can be
    /// made in any order.
    /// </summary>
    public class DLPurchaseCommon
    {
        #region Get Methods

        /// <summary>
        /// Function to make call to database and get data into dataset
        /// </summary>
        ///
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetVendors(int intQtnId,int CompanyId,int LocationId,int CompanyAccYearid)
        {
            try
            {
                // Called without a name, CreateDatabase resolves the default database from
                // configuration, and a missing or bad entry throws here, which the catch blocks
                // below turn into a null result.
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Purchase_FindVendors");
                db.AddInParameter(cmd, "@intQuotationId", DbType.Int32, intQtnId);
                db.AddInParameter(cmd, "@intCompanyId", DbType.Int32, CompanyId);
                db.AddInParameter(cmd, "@intLocationId", DbType.Int32, LocationId);
                db.AddInParameter(cmd, "@intCompanyAccId", DbType.Int32, CompanyAccYearid);
                using (DbConnection conn = db.CreateConnection())
                {
                    // The command becomes the adapter's select command on a connection that is
                    // never opened here, because Fill opens a closed connection itself and closes
                    // it again when it finishes. The using block then disposes it.
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    // Fill adds one DataTable per result set the procedure returns, named Table,
                    // Table1 and so on, so callers reach the results by position.
                    dbAdap.Fill(dsTest);
                }

                // A query that finds no rows still returns a non-null DataSet, so null from this
                // method means only that an exception occurred.
                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

       /// <summary>
        /// Function to make call to database and get data into dataset
        /// </summary>
        ///
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetVendorsByQuotation(int intQtnId ,int CompanyId)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                // Sends only the quotation and company ids, with no location or accounting-year
                // filter as in GetVendors. The parameter names must match those the procedure
                // declares, which is why this one uses @QtnId rather than @intQuotationId.
                cmd = db.GetStoredProcCommand("proc_Purchase_BindVendors_ByQtn_New_Latest");
                db.AddInParameter(cmd, "@QtnId", DbType.Int32, intQtnId);
                db.AddInParameter(cmd, "@intCompanyId", DbType.Int32, CompanyId);
               
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        
       /// <summary>
        /// Function to get vendors of an enquiry for a company
        /// </summary>
        /// <returns>Dataset containing the vendors of the enquiry</returns>
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetVendorsByEnquiry(int intEnqId, int CompanyId)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                // Same shape as the quotation lookup, but keyed by enquiry id under the @EnqId
                // parameter.
                cmd = db.GetStoredProcCommand("proc_Purchase_BindVendors_ByEnq");
                db.AddInParameter(cmd, "@EnqId", DbType.Int32, intEnqId);
                db.AddInParameter(cmd, "@intCompanyId", DbType.Int32, CompanyId);
                
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

       /// <summary>
        /// Function to get  Quotations/Enquirys based on search criteria 
        /// </summary>
        /// <returns>Dataset containing Quotations/Enquirys based on search criteria, date range and company</returns>
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetEnqQtnSearchDetail(string SearchFor, string FromDate, string ToDate, int CompanyID, int CompanyAccYearID)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Bind_Purchase_EnqQtnSearchDetails");
                // The search text and both dates travel as strings, so date format and parsing are
                // left to the procedure, and a malformed date surfaces only as a database error
                // that this method turns into null.
                db.AddInParameter(cmd, "@SearchFor", DbType.String, SearchFor);
                db.AddInParameter(cmd, "@FromDate", DbType.String, FromDate);
                db.AddInParameter(cmd, "@ToDate", DbType.String, ToDate);
                // Company and accounting-year ids narrow the search to one company's year.
                db.AddInParameter(cmd, "@CompanyID", DbType.Int32, CompanyID);
                db.AddInParameter(cmd, "@CompanyAccYearID", DbType.Int32, CompanyAccYearID);
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

       /// <summary>
        /// Function to get the items of a quotation 
        /// </summary>
        /// <returns>Dataset containing the item details of the quotation</returns>
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetPurchase_QuotationProducts(int intQtnid)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Purchase_GetItemDetails");
                // Takes the quotation id alone, so it returns the items of that quotation with no
                // company scoping.
                db.AddInParameter(cmd, "@QtnId", DbType.Int32, intQtnid);
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Function to get the vendors of an item and size in a quotation 
        /// </summary>
        /// <returns>Dataset containing the vendors for the item selection</returns>
        /// ================================================================================
        /// Description     : Function to get data into dataset
        /// ================================================================================
        public static DataSet GetPurchase_ProductVendors(int intRateFittingId, int intItemId, int intSizeId)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Purchase_VendorItemSelection");
                // The first argument is bound as @intQuotationId, so the value passed here must be
                // the id the procedure expects under that name. Item and size ids then narrow the
                // result to one item and size.
                db.AddInParameter(cmd, "@intQuotationId", DbType.Int32, intRateFittingId);
                db.AddInParameter(cmd, "@intItemId", DbType.Int32, intItemId);
                db.AddInParameter(cmd, "@intSizeId", DbType.Int32, intSizeId);
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region DB Operations

        /// <summary>
        /// Public entry point that forwards to DBOperations. The three ref arguments are
        /// overwritten, so any values the caller put in them are lost.
        /// </summary>
        public static void DBInsert_QuotationVendor(QuotationVendor[] QV, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations(QV, ref retVal, ref affectedRecords, ref errorDescription);
        }
        /// <summary>
        /// Function to insert quotation vendor details into database
        /// </summary>
        ///
        /// ================================================================================
        /// Description     : Inserts quotation vendor details passed as xml
        /// ================================================================================
        private static void DBOperations(QuotationVendor[] QV, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The outputs are reset first, so a successful call always leaves an empty message,
            // retVal 0 and only the count set below.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            //Convert obj array into xml and prepare for insert

            string objXml = CommonMethod.GetXML(QV, QV.GetType());


            // The XML is built before this try, so a null QV throws a NullReferenceException from
            // QV.GetType() straight to the caller instead of being reported through retVal.
            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    DbCommand cmd;

                    // The connection is opened explicitly, unlike in the read methods, because
                    // ExecuteNonQuery requires an open connection.
                    cmd = db.GetStoredProcCommand("proc_Purchase_Insert_QuotationVendorDetails");
                    cmd.Connection = conn;
                    conn.Open();
                    //Add all the paramaeters that matches with sp defintion.


                    db.AddInParameter(cmd, "@QtnVen", DbType.Xml, objXml);


                    // affectedRecords takes the count reported by ExecuteNonQuery. retVal is left
                    // at 0 here, and success is judged by that.
                    affectedRecords = cmd.ExecuteNonQuery();
                    // The using block disposes the connection anyway, which also covers the case
                    // where an exception skips this Close.
                    conn.Close();

                }
            }
            catch (SqlException ex)
            {
                // The messages are fixed text, and if the failure happens at or before execution
                // affectedRecords keeps the 0 set at entry. For example, a constraint violation
                // inside the procedure gives retVal -1, affectedRecords 0 and the database
                // message.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                // Any non-SQL failure, such as a configuration error from CreateDatabase, ends
                // here with retVal -2.
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        /// <summary>
        /// Public entry point for enquiry vendor mail rows. It forwards to DBOperationsEnq and
        /// overwrites all three ref arguments.
        /// </summary>
        public static void DBInsert_EnquiryVendorMail(EnquiryVendorMail[] EV, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperationsEnq(EV, ref retVal, ref affectedRecords, ref errorDescription);
        }
        private static void DBOperationsEnq(EnquiryVendorMail[] EV, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Resetting before serialization means that, even when a null EV throws out of this
            // method, the caller's ref variables already hold the reset values.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            //Convert obj array into xml and prepare for insert

            string objXml = CommonMethod.GetXML(EV, EV.GetType());


            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    DbCommand cmd;

                    // The connection is opened before execution because ExecuteNonQuery will not
                    // open it itself.
                    cmd = db.GetStoredProcCommand("proc_Purchase_Insert_EnquiryVendorMailDetails");
                    cmd.Connection = conn;
                    conn.Open();
                    //Add all the paramaeters that matches with sp defintion.


                    db.AddInParameter(cmd, "@EnqVen", DbType.Xml, objXml);


                    // The count from ExecuteNonQuery is reported unchanged.
                    affectedRecords = cmd.ExecuteNonQuery();
                    conn.Close();

                }
            }
            catch (SqlException ex)
            {
                // The same -1 and -2 codes as the quotation insert let callers share one error
                // check for both paths.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }
        #endregion

        /// <summary>
        /// Searches vendors by a date range passed as strings and an item id. It takes no company
        /// argument, and like the other reads it returns null on failure.
        /// </summary>
        public static DataSet GetNewVendorList(string FromDate, string ToDate, int ItemID)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Purchase_NewVendorSearch");
                db.AddInParameter(cmd, "@FromDate", DbType.String, FromDate);
                db.AddInParameter(cmd, "@ToDate", DbType.String, ToDate);
                db.AddInParameter(cmd, "@ItemID", DbType.Int32, ItemID);
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Same search shape as GetEnqQtnSearchDetail but against the sales procedure and without
        /// company or accounting-year ids.
        /// </summary>
        public static DataSet GetSalesEnqSearchDetail(string SearchFor, string FromDate, string ToDate)
        {
            try
            {
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();
                DataSet dsTest = new DataSet();

                DbCommand cmd;
                cmd = db.GetStoredProcCommand("proc_Bind_sales_EnqsearchDetails");
                db.AddInParameter(cmd, "@SearchFor", DbType.String, SearchFor);
                db.AddInParameter(cmd, "@FromDate", DbType.String, FromDate);
                db.AddInParameter(cmd, "@ToDate", DbType.String, ToDate);
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(dsTest);
                }

                return dsTest;
            }
            catch (SqlException ex)
            {
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
