/*
 * Searches complaint records and loads warranty and AMC detail data through stored procedures,
 * using the Enterprise Library data block. The public methods only forward to private helpers. The
 * search turns its whole criteria object into one XML parameter and maps each returned row into a
 * result object. The two detail lookups each pass a single integer id and fill a DataSet through a
 * data adapter. Every call builds its own Database from the default configuration, so calls share
 * no state.
 */
using CRM.Common;
using CRM.Entity;
using CRM.Entity.CMS.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace CRM.Dal.CMS.Dal
{
    public class SearchCompalint
    {


        /// <summary>
        /// The list is fully built before it is returned, and the reader is already disposed by
        /// then, so callers can hold the list freely.
        /// </summary>
        public static List<SearchComplaintResult> SearchRecord(CompalintSearch obj)
        {           
            return DBSearch(obj);
        }

        public static DataSet GetAMCByAMCId(int AMCId)
        {
            return GetAMCDetailsByAMCId(AMCId);
        }

        public static DataSet GetAMCByInvoiceId(int InvoiceId)
        {
            return GetAMCDetailsByInvoiceId(InvoiceId);
        }

        private static List<SearchComplaintResult> DBSearch(Entity.CMS.Entity.CompalintSearch obj)
        {
            // The whole criteria object travels as one XML document. Adding a search field
            // therefore means changing the entity and the procedure's XML parsing, not this
            // method's parameters.
            string xmlSearchCriteria = CommonMethod.GetXML(obj, obj.GetType());
            Database objData = DatabaseFactory.CreateDatabase();             

            DbCommand objCmd = objData.GetStoredProcCommand("proc_CMS_Compalint_SEARCH");
            objData.AddInParameter(objCmd, "@Searchprmts", DbType.Xml, xmlSearchCriteria);
            // The using block disposes the reader both when the loop ends normally and when a
            // column conversion below throws partway through.
            using (IDataReader objReader = objData.ExecuteReader(objCmd))
            {
                List<SearchComplaintResult> result = new List<SearchComplaintResult>();
                while (objReader.Read())
                {
                    SearchComplaintResult res = new SearchComplaintResult();                  

                    // Columns are read by name, so a column missing from the result set throws
                    // IndexOutOfRangeException. ToString and Convert.ToString both turn DBNull
                    // into an empty string.
                    res.AMCCode = objReader["AMCCode"].ToString();
                    res.BillNo = Convert.ToString(objReader["BillNo"]);
                    // Convert.ToInt32 throws InvalidCastException on DBNull, so AMCId and
                    // InvoiceId must be non-null in every returned row.
                    res.AMCId = Convert.ToInt32(objReader["AMCId"]);
                    res.InvoiceId = Convert.ToInt32(objReader["InvoiceId"]);
                    res.CompanyName = objReader["CompanyName"].ToString();
                    res.ContactPerson = objReader["ContactPerson"].ToString();
                    res.Mobile1 = objReader["Mobile1"].ToString();
                    res.Email = objReader["Email"].ToString();
                    res.Location = objReader["Location"].ToString();
                    res.AMCType = objReader["AMCType"].ToString();
                    res.servicetype = objReader["servicetype"].ToString();
                    res.Address = objReader["Address"].ToString();

                    // The dates are kept as text, in whatever format the provider value's ToString
                    // produces under the current culture.
                    res.dtAMCStartDate = objReader["dtAMCStartDate"].ToString();
                    res.dtAMCEndDate = objReader["dtAMCEndDate"].ToString();
                    res.vcrNote = objReader["vcrNote"].ToString();                   
                    // The value goes through ToString first, so a DBNull becomes "" and
                    // Convert.ToInt32("") throws FormatException rather than returning 0.
                    res.CustomerId = Convert.ToInt32(objReader["CustomerId"].ToString());
                    // Read as a date, not parsed from text; a null expiry gives DateTime.MinValue.
                    res.WarrantyExpiry = Convert.ToDateTime(objReader["WarrantyExpiry"] as DateTime?);
                    result.Add(res);
                }
                return result;
            }
        }

        /// <summary>
        /// Runs proc_getWarrantyAMCdetails for the id and returns every result set the procedure
        /// produces as tables of one DataSet. Both catch blocks rethrow unchanged, so callers
        /// receive the original exception with its stack trace.
        /// </summary>
        private static DataSet GetAMCDetailsByAMCId(int AMCId)
        {
            DataSet dsResult = new DataSet();
            try
            {
                ProductAMCWarranty obj = new ProductAMCWarranty();
                obj.AMCId = AMCId;                
                string amcsearch = CommonMethod.GetXML(obj, obj.GetType());

                Database sqlDB = DatabaseFactory.CreateDatabase();               
                DbDataAdapter dbAdaptor = sqlDB.GetDataAdapter();
                DbCommand cmd1 = sqlDB.GetStoredProcCommand("proc_getWarrantyAMCdetails");
                sqlDB.AddInParameter(cmd1, "@AMCId", DbType.Int32, AMCId);

                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    // The adapter is handed a closed connection, so Fill opens it and closes it
                    // again itself; the using block then disposes it.
                    dbAdaptor.SelectCommand = cmd1;
                    dbAdaptor.SelectCommand.Connection = conn;
                    dbAdaptor.Fill(dsResult);
                }
                return dsResult;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch (Exception exception)
            {                
                throw;
            }
        }

        private static DataSet GetAMCDetailsByInvoiceId(int InvoiceId)
        {
            DataSet dsResult = new DataSet();
            try
            {
                ProductAMCWarranty obj = new ProductAMCWarranty();
                obj.AMCId = InvoiceId;
                string amcsearch = CommonMethod.GetXML(obj, obj.GetType());

                Database sqlDB = DatabaseFactory.CreateDatabase();                
                DbDataAdapter dbAdaptor = sqlDB.GetDataAdapter();
                DbCommand cmd1 = sqlDB.GetStoredProcCommand("proc_getWarrantyInvoicedetails");
                sqlDB.AddInParameter(cmd1, "@InvoiceId", DbType.Int32, InvoiceId);

                using (DbConnection conn = sqlDB.CreateConnection())
                {
                    dbAdaptor.SelectCommand = cmd1;
                    dbAdaptor.SelectCommand.Connection = conn;
                    dbAdaptor.Fill(dsResult);
                }
                return dsResult;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw;
            }
        }

    }



  
}
