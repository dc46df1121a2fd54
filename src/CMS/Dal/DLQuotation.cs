/*
 * Writes AMC quotations and reads quotation and enquiry data through stored procedures. The three
 * public write methods each pass one operation letter, I, D or U, to DBOperations. DBOperations
 * sends the quotation header and its product lines as two XML documents in one procedure call and
 * returns the scalar the procedure selects. The read methods each wrap one private helper that
 * fills a DataSet from one procedure and lets every exception propagate. Write failures come back
 * as codes and messages through ref arguments instead of exceptions.
 */
using System;
using System.Data.Common;
using CRM.Common;
using CRM.Entity.CMS.Entity;

namespace CRM.Dal.CMS.Dal
{
    public class DLQuotation
    {
        /// <summary>
        /// Static, so one value is shared by every caller and thread in the process.
        /// </summary>
        private static string _user;

        public static string User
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

        /// <summary>
        /// Inserts a quotation and returns whatever integer sp_CMS_QtnOperations selects first, or
        /// 0 when the call fails, with retVal then set to -1 or -2.
        /// </summary>
        public static int AddRecord(AMCQuotationMaster Quot,
            AMCQuotationProductMaster[] QProd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            int totalrowid = DBOperations("I", Quot, QProd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
            return totalrowid;
        }

        public static int DeleteRecord(AMCQuotationMaster Quot,
            AMCQuotationProductMaster[] QProd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            int totalrowid = DBOperations("D",Quot, QProd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
            return totalrowid;
        }

        public static int ModifyRecord(AMCQuotationMaster Quot,
            AMCQuotationProductMaster[] QProd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            int totalrowid = DBOperations("U",Quot, QProd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
            return totalrowid;
        }

        /// <summary>
        /// Passes 0 as the enquiry id; what comes back for 0 is decided by
        /// sp_CMS_GetProductDetailsViaEnquiryId.
        /// </summary>
        public static System.Data.DataSet GetQuotation()
        {
            return GetQuotationDetails(0);
        }

        public static System.Data.DataSet GetQuotation(int EnquiryId)
        {
            return GetQuotationDetails(EnquiryId);
        }

        public static System.Data.DataSet GetEnquiryDetailsCRM(int EnquiryId)
        {
            return GetCRMEnquiryDetails(EnquiryId);
        }

        public static System.Data.DataSet GetQuotationByQtnId(int QuotationId)
        {
            return GetQuotationDetailsByQtnId(QuotationId);
        }


        /// <summary>
        /// Resets all three outputs first, so after a successful call retVal is 0 and
        /// errorDescription is empty. affectedRecords stays 0, because this method takes its result
        /// from ExecuteScalar and never sets a row count.
        /// </summary>
        private static int DBOperations(string operationType, AMCQuotationMaster Quot,
            AMCQuotationProductMaster[] QProd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int totRowid;
            // Serialization happens before the try, so a null Quot or QProd throws
            // NullReferenceException from GetType straight to the caller instead of becoming a
            // retVal code.
            string xmlQuotMst = CommonMethod.GetXML(Quot,Quot.GetType());
            string xmlQuotProd = CommonMethod.GetXML(QProd,QProd.GetType());
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("sp_CMS_QtnOperations");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@xmlQtnMst", System.Data.DbType.Xml, xmlQuotMst);
                    database.AddInParameter(comd, "@xmlQtnProduct", System.Data.DbType.Xml, xmlQuotProd);
                    database.AddInParameter(comd, "@QtnOprn", System.Data.DbType.String, operationType);

                    // ExecuteScalar gives the first column of the first row. Convert.ToInt32 turns
                    // a null (no rows) into 0, but throws on DBNull or a non-numeric value, which
                    // the general catch below reports as retVal -2 with a return of 0.
                    totRowid = Convert.ToInt32(comd.ExecuteScalar());
                    // The using block disposes the connection even when ExecuteScalar throws, so
                    // this Close only matters on the success path.
                    con.Close();
                    return totRowid;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only a generic message is kept; the SqlException text is dropped here, while the
                // vendor and invoice writers append it. Callers tell the two failure kinds apart
                // by retVal: -1 for SqlException, -2 for anything else.
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                // Returning 0 makes a failed call look like a procedure that selected 0, so
                // callers check retVal, not the return value, to detect failure.
                return 0;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;
            }
        }

        /// <summary>
        /// To Get Quotation Details
        /// </summary>
        /// <param name="EnquiryId">Int</param>
        /// <returns>Data Set</returns>
        private static System.Data.DataSet GetQuotationDetails(int EnquiryId)
        {
            // Any failure is rethrown, so an empty result always means no rows.
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                AMCQuotationMaster Quot = new AMCQuotationMaster(); 
                Quot.intEnquiryId = EnquiryId;
                string xmlQuotMst = CommonMethod.GetXML(Quot, Quot.GetType());
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                // Fill opens the still-closed connection itself and closes it again when done,
                // which is why no Open call appears here.
                DbDataAdapter da = database.GetDataAdapter();
                DbCommand comd = database.GetStoredProcCommand("sp_CMS_GetProductDetailsViaEnquiryId");
                // Only the integer id is sent; a 0 from the parameterless GetQuotation goes
                // through unchanged.
                database.AddInParameter(comd, "@intEnquiryId", System.Data.DbType.Int32, EnquiryId);
                using (DbConnection conn = database.CreateConnection())
                {
                    da.SelectCommand = comd;
                    da.SelectCommand.Connection = conn;
                    da.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw;
            }
            catch (System.Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// To Get CRM Enquiry Details
        /// </summary>
        /// <param name="EnquiryId">Int</param>
        /// <returns>Data Set</returns>
        private static System.Data.DataSet GetCRMEnquiryDetails(int EnquiryId)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                CRM.Entity.Quotation Quot = new CRM.Entity.Quotation();
                Quot.intQuotationId = EnquiryId;
                string xmlQuotMst = CommonMethod.GetXML(Quot, Quot.GetType());
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter da = database.GetDataAdapter();
                // The CRM enquiry's own products, not the CMS quotation lines of GetQuotationDetails.
                DbCommand comd = database.GetStoredProcCommand("Proc_Crm_GetProductDetailsViaEnquiryId");
                database.AddInParameter(comd, "@intEnquiryId", System.Data.DbType.Int32, EnquiryId);
                using (DbConnection conn = database.CreateConnection())
                {
                    da.SelectCommand = comd;
                    da.SelectCommand.Connection = conn;
                    // Every result set the procedure returns is added to ds in order as Table,
                    // Table1 and so on, so callers reach the tables by position.
                    da.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw;
            }
            catch (System.Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// To Get Quotation Details By Quotation id
        /// </summary>
        /// <param name="QuotationId">Int</param>
        /// <returns>Data Set</returns>
        private static System.Data.DataSet GetQuotationDetailsByQtnId(int QuotationId)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                AMCQuotationMaster Quot = new AMCQuotationMaster();
                Quot.intQuotationId = QuotationId;
                string xmlQuotMst = CommonMethod.GetXML(Quot, Quot.GetType());
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter da = database.GetDataAdapter();
                // Reads one quotation by its quotation id, where the two readers above look up by
                // enquiry id.
                DbCommand comd = database.GetStoredProcCommand("proc_GetQuotationForEdit");
                database.AddInParameter(comd, "@QuotationId", System.Data.DbType.Int32, QuotationId);
                using (DbConnection conn = database.CreateConnection())
                {
                    da.SelectCommand = comd;
                    da.SelectCommand.Connection = conn;
                    da.Fill(ds);
                }
                return ds;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw;
            }
            catch (System.Exception e)
            {
                throw;
            }
        }
    }
}
