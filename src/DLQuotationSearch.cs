/*
 * Runs a quotation search by serializing the whole criteria object to XML, passing it as one XML
 * parameter to a stored procedure, and turning each returned row into a QuotationSearchResult.
 * SearchRecord only passes its argument on to DBSearch. DBSearch builds the list row by row and
 * returns it, or returns null if anything throws.
 */
using System;
using System.Collections.Generic;
using CRM.Entity;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Common;
using System.Data.Common;
using Common.Data;

namespace CRM.Dal
{
    public class DLQuotationSearch
    {
        public static List<QuotationSearchResult> SearchRecord(QuotationSearch obj)
        {
            return DBSearch(obj);
        }

        private static List<QuotationSearchResult> DBSearch(QuotationSearch obj)
        {
            try
            {


                string xmlPrmts = CommonMethod.GetXML(obj, obj.GetType());
                Database CRMdB = DatabaseFactory.CreateDatabase();
                DbCommand cmd = CRMdB.GetStoredProcCommand("Crm_Proc_BindQuotationSearch");
                CRMdB.AddInParameter(cmd, "@Searchprmts", DbType.Xml, xmlPrmts);
                // The using block disposes the reader even when a conversion inside the loop
                // throws.
                using (IDataReader idr = CRMdB.ExecuteReader(cmd))
                {
                    List<QuotationSearchResult> objlist = new List<QuotationSearchResult>();
                    while (idr.Read())
                    {
                        QuotationSearchResult ObjSO = new QuotationSearchResult();
                        ObjSO.intQuotationId = Convert.ToInt32(idr["intQuotationId"]);
                        ObjSO.intEnquiryId = Convert.ToInt32(idr["intEnquiryId"]);
                        ObjSO.vcrEnquiryCode = Convert.ToString(idr["vcrEnquiryCode"]);
                        ObjSO.dtQuotationDate = idr["dtQuotationDate"].ToString();
                        ObjSO.vcrQuotationCode = Convert.ToString(idr["vcrQuotationCode"]);
                        ObjSO.intTypeOfQuo = idr["intTypeOfQuo"].ToString();
                        ObjSO.numGrandTotal = Convert.ToDouble(idr["numGrandTotal"]);
                        ObjSO.intQuotationFirstLevel = Convert.ToInt32(idr["intQuotationFirstLevel"]);
                        ObjSO.intQuotationSecondLevel = Convert.ToInt32(idr["intQuotationSecondLevel"]);
                        ObjSO.intQuotationThirdLevel = Convert.ToInt32(idr["intQuotationThirdLevel"]);
                        ObjSO.vcrCompanyName = Convert.ToString(idr["vcrCompanyName"]);


                        objlist.Add(ObjSO);
                    }
                    return objlist;

                }
            }
            catch (SqlException)
            {

                // Callers get null, not an empty list, on any failure, so they must test for null
                // before iterating. An empty list means the search ran and matched nothing.
                return null;
            }
            catch (Exception)
            {

                return null;
            }

        }
        
    }
}
