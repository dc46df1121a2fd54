/*
 * Runs enquiry and task searches by serializing a criteria object to XML, passing it as the single
 * parameter of a stored procedure, and copying each result row into a list of result objects. The
 * public methods forward to private workers that own the database call. Every worker catches all
 * exceptions and returns null, so callers must treat null as failure and an empty list as no
 * matches. Columns are mapped to properties by name, and most values are kept as strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CRM.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CRM.Common;


namespace CRM.Dal
{
    public class SearchEnquiry
    {
        public static List<SearchResult> SearchRecord(EnquirySearch obj)
        {
            return DBSearch(obj);
        }

        /// <summary>
        /// Builds one SearchResult per row. BitActiveForQuotation and bitflag are converted from
        /// the column text, so an empty or non-numeric value throws FormatException and the whole
        /// search returns null instead of skipping that row.
        /// </summary>
        private static List<SearchResult> DBSearch(EnquirySearch obj)
        {
            

            try
            {
                string xml = CommonMethod.GetXML(obj, obj.GetType());

                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetStoredProcCommand("Crm_BindEnquirySearch");
                
                db.AddInParameter(cmd, "@Searchprmts", DbType.Xml, xml);                       
                         

                // The using block disposes the reader even when a mapping step throws partway
                // through the loop.
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    List<SearchResult> lstSearch = new List<SearchResult>();
                    while (dr.Read())
                    {
                      
                    
                       SearchResult objSearch = new SearchResult();

                       objSearch.EnquiryCode = dr["vcrEnquiryCode"].ToString();

                        objSearch.EnquiryId = Convert.ToInt32(dr["intEnquiryId"]);
                        objSearch.CompanyName = dr["CompanyName"].ToString();
                      
                        // The vcrFullName column is stored in FirstName as it stands.
                        objSearch.FirstName = dr["vcrFullName"].ToString();

                        objSearch.Mobile = dr["Mobile"].ToString();
                        objSearch.Email = dr["Email"].ToString();
                        objSearch.CityName = dr["City"].ToString();
                        objSearch.ShortDesc = dr["vcrShortDesc"].ToString();
                        // Dates are copied as text via ToString, so callers receive that string
                        // form rather than a parsed DateTime.
                        objSearch.EnquiryDate = dr["dtEnquiryDate"].ToString();
                        objSearch.FollowUpDate = dr["dtFollowUpDate"].ToString();
                        objSearch.BitActiveForQuotation = Convert.ToInt32(dr["BitActiveForQuotation"].ToString());
                        objSearch.bitflag = Convert.ToInt32(dr["bitflag"].ToString());
                        objSearch.Country = dr["Country"].ToString();
                        objSearch.ProspectOrClient = dr["ProspectOrClient"].ToString();
                        objSearch.Fax = dr["FAX"].ToString();
                        objSearch.vcrDealStage = dr["CallType"].ToString();
                        objSearch.vcrStatus = dr["Status"].ToString();
                        objSearch.AnsStatus = dr["AnsStatus"].ToString();

                        lstSearch.Add(objSearch);
                    }
                    return lstSearch;
                }


            }
            catch (SqlException exc)
            {
                // The failure detail is dropped, so null and a list, possibly empty, are the only
                // two outcomes callers can tell apart.
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }

        }


        public static List<EnquirySearch> GetEnquiry(int BoId)
        {
            try
            {
                EnquirySearch obj = new EnquirySearch();
                string xml = CommonMethod.GetXML(obj, obj.GetType());



                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetStoredProcCommand("stp_mst_BoOprn");

                db.AddInParameter(cmd, "@pxData", DbType.Xml, xml);

                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    List<EnquirySearch> lstBo = new List<EnquirySearch>();
                    while (dr.Read())
                    {
                        EnquirySearch objBo = new EnquirySearch();


                        lstBo.Add(objBo);
                    }
                    return lstBo;
                }


            }
            catch (SqlException exc)
            {
                // As in the search methods, database errors and other errors both end in null.
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public static List<SearchResultTask> SearchRecordTask(EnquirySearch obj)
        {
            return DBSearchTask(obj);
        }

        private static List<SearchResultTask> DBSearchTask(EnquirySearch obj)
        {


            try
            {
                string xml = CommonMethod.GetXML(obj, obj.GetType());

                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetStoredProcCommand("proc_Crm_SearchTaskResult");
                db.AddInParameter(cmd, "@SearchTask", DbType.Xml, xml);


                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    List<SearchResultTask> lstSearch = new List<SearchResultTask>();
                    while (dr.Read())
                    {
                        SearchResultTask objSearch = new SearchResultTask();

                        // intTaskId is parsed from the column text, so an empty value throws and
                        // turns the whole result into null.
                        objSearch.intTaskId = Convert.ToInt32(dr["intTaskId"].ToString());
                        objSearch.vcrSubject = dr["Subject"].ToString();
                        objSearch.vcrRelatedTo = dr["RelatedTo"].ToString();
                        objSearch.vcrCustomerName = dr["CustomerName"].ToString();
                        objSearch.dtDueDate = dr["dtDueDate"].ToString();
                        objSearch.dtReminderDate = dr["dtReminderDate"].ToString();
                        objSearch.numAmount = Convert.ToDouble(dr["numAmount"].ToString());
                        objSearch.dtCreateDate = dr["dtCreateDate"].ToString();


                        lstSearch.Add(objSearch);
                    }
                    return lstSearch;
                }


            }
            catch (SqlException exc)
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
