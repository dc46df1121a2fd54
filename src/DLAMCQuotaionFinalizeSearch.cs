/*
 * Reads AMC quotation data for the finalize search and for invoice binding through stored
 * procedures. Each public method forwards to a private one, which serializes its criteria object
 * to XML and binds it as a single Xml parameter. The two list methods map reader rows into result
 * objects and return null on any error, while the DataSet method rethrows.
 * Proc_CMS_BindQuotationForAMCInvoice serves both the invoice binding list and the
 * single-quotation DataSet.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CRM.Entity;
using CRM.Common;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace CRM.Dal
{
    public class DLAMCQuotaionFinalizeSearch
    {

        public static List<AMCQuotationSearchResult> SearchRecord(AMCFinalizeQuotaionSearch obj)
        {
            return DBSearch(obj);
        }
        /// <summary>
        /// Returns an empty list when no rows match and null when anything fails, so callers must
        /// tell the two apart.
        /// </summary>
        private static List<AMCQuotationSearchResult> DBSearch(AMCFinalizeQuotaionSearch obj)
        {
            try
            {
                String xmlSearchCriteria = CommonMethod.GetXML(obj, obj.GetType());
                Database db = DatabaseFactory.CreateDatabase();

                DbCommand searchCmd = db.GetStoredProcCommand("Proc_CMS_GetFinalizeAMCQuotation");
                db.AddInParameter(searchCmd, "@Search", DbType.Xml, xmlSearchCriteria);


                // The using block disposes the reader whether the loop ends normally or an
                // exception leaves it.
                using (IDataReader idr = db.ExecuteReader(searchCmd))
                {
                    List<AMCQuotationSearchResult> lst = new List<AMCQuotationSearchResult>();
                    while (idr.Read())
                    {
                        // Integer columns are read through their string form. A NULL becomes "",
                        // Convert.ToInt32("") throws FormatException, and the catch then returns
                        // null, dropping the rows already read. dtQuotationDate keeps the column's
                        // ToString text.
                        AMCQuotationSearchResult QuotationResult = new AMCQuotationSearchResult()
                        {
                            intQuotationId = Convert.ToInt32(idr["intQuotationId"].ToString()), 
                            vcrQuotationCode = idr["vcrQuotationCode"].ToString(), 
                            dtQuotationDate = idr["dtQuotationDate"].ToString(), 
                            intCustLedgerId = Convert.ToInt32(idr["intCustLedgerId"].ToString()), 
                            vcrVendorName = idr["vcrVendorName"].ToString(),
                            vcrCompanyName = idr["vcrCompanyName"].ToString(),
                            bitFinalizeForAMC = Convert.ToInt32(idr["bitFinalizeForAMC"].ToString())
                        };
                        lst.Add(QuotationResult);
                    }
                    return lst;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                // The error text is discarded, so the caller sees only null.
                return null;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return null;
            }
        }



        public static List<AMCBindQuotnForInvoice> BindAMCQuotationForInv(AMCParameterForBindQuotatnForInvoice obj)
        {
            return DBBindQuotation(obj);
        }
        private static List<AMCBindQuotnForInvoice> DBBindQuotation(AMCParameterForBindQuotatnForInvoice obj)
        {
            try
            {
                String xmlSearchCriteria = CommonMethod.GetXML(obj, obj.GetType());
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand SelCmd = db.GetStoredProcCommand("Proc_CMS_BindQuotationForAMCInvoice");
                db.AddInParameter(SelCmd, "@binding", DbType.Xml, xmlSearchCriteria);

                using (IDataReader idr = db.ExecuteReader(SelCmd))
                {
                    List<AMCBindQuotnForInvoice> lst = new List<AMCBindQuotnForInvoice>();
                    while (idr.Read())
                    {
                        AMCBindQuotnForInvoice objbQI = new AMCBindQuotnForInvoice()
                        {
                            intQuotationID = Convert.ToInt32((idr["intQuotationID"]).ToString()),
                            vcrQuotationCode = idr["vcrQuotationCode"].ToString(),
                            intEnquiryID = Convert.ToInt32((idr["intEnquiryID"].ToString())),
                            dtQuotationDate = idr["dtQuotationDate"].ToString(),
                            intCustLedgerID = Convert.ToInt32((idr["intCustLedgerID"]).ToString()),
                            vcrVendorName = idr["vcrVendorName"].ToString()
                        };
                        lst.Add(objbQI);
                    }
                    return lst;
                }
            }

            catch (System.Data.SqlClient.SqlException ex)
            {
                string szMessage = ex.Message;
                return null;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                return null;
            }
        }



        public static DataSet GetQuotationByQtnId(int QuotationId)
        {
            return GetAMCQuotationForInvoice(QuotationId);
        }
        /// <summary>
        /// Builds a criteria object holding only QuotationID, so the procedure DBBindQuotation uses
        /// is asked for one quotation. All of its result sets come back as a DataSet instead of
        /// mapped objects.
        /// </summary>
        private static DataSet GetAMCQuotationForInvoice(int QuotationId)
        {
            DataSet ds = new DataSet();
            try
            {
                AMCParameterForBindQuotatnForInvoice obj = new AMCParameterForBindQuotatnForInvoice();
                obj.QuotationID = QuotationId;
                String xmlSearchCriteria = CommonMethod.GetXML(obj, obj.GetType());
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("Proc_CMS_BindQuotationForAMCInvoice");
                db.AddInParameter(cmd, "@binding", DbType.Xml, xmlSearchCriteria);

                // Fill opens the closed connection for the read and closes it again.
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
                // Errors are rethrown here, unlike the list methods above, which return null.
                string szMessage = ex.Message;
                throw;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                throw;
            }
        }

    }
}
