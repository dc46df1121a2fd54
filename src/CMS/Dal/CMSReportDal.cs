/*
 * Runs two report searches, enquiry and task, each as a stored procedure whose rows come back in a
 * DataSet. Each public method forwards to a private worker. The worker builds the command, copies
 * the report entity's properties into named input parameters and lets a data adapter fill a fresh
 * DataSet. The connection is never opened by hand: DbDataAdapter.Fill opens a closed connection
 * and closes it again, and the using block then disposes it. No state is kept between calls, so
 * the two searches can run in any order.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient; 
using System.Data;
using System.Data.Common;
using CRM.Entity.CMS.Entity;
namespace CRM.Dal.CMS.Dal
{
  /// <summary>
  /// Report queries for enquiries and tasks. Each call opens its own database from the default
  /// configuration and returns a DataSet. Any error reaches the caller.
  /// </summary>
  public class CMSReportDal
    {
      /// <summary>
      /// cs must not be null, because its properties are read while the parameters are built; a
      /// null cs throws NullReferenceException inside the try block and is rethrown to the caller.
      /// </summary>
      public static DataSet SearchEnquiryCMS(CMSReportClass cs)
      {
          return GetEnquiryForReport(cs);
      }

      /// <summary>
      /// Same shape as SearchEnquiryCMS, but the filters come from a TaskReport and go to the task
      /// procedure.
      /// </summary>
      public static DataSet SearchTask(TaskReport TR) 
      {
          return GetTaskForReport(TR);  
      }

      private static DataSet GetEnquiryForReport(CMSReportClass cs)
        {
            // The DataSet is created before the try block. A failure is rethrown to the caller
            // rather than returned as an empty or partial DataSet.
            DataSet dsEnquiry = new DataSet(); 
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();
                DbDataAdapter daEnquiry = objDb.GetDataAdapter();
                // The parameter names below must match those declared by
                // proc_SearchEnquiryForReport; AddInParameter binds by name, so a misspelt name
                // fails when the command runs, not here.
                DbCommand comSearch = objDb.GetStoredProcCommand("proc_SearchEnquiryForReport");  
                objDb.AddInParameter(comSearch, "@EnquiryFor", DbType.Int32, cs.EnquiryFor);
                objDb.AddInParameter(comSearch, "@Clienttype", DbType.String, cs.Clienttype);
                objDb.AddInParameter(comSearch, "@EnquiryType", DbType.Int32, cs.EnquiryType);
                objDb.AddInParameter(comSearch, "@UserId", DbType.Int32, cs.UserId);
                objDb.AddInParameter(comSearch, "@intDealStage", DbType.String, cs.DealStage);
                // The date bounds are sent as DbType.String, so the text held in FromDate and
                // ToDate reaches the procedure without any parsing on this side.
                objDb.AddInParameter(comSearch, "@FromDate", DbType.String, cs.FromDate);
                objDb.AddInParameter(comSearch, "@ToDate", DbType.String, cs.ToDate);
                objDb.AddInParameter(comSearch, "@ItemName", DbType.String, cs.ItemName);
                objDb.AddInParameter(comSearch, "@Size", DbType.Int32, cs.Size);
                objDb.AddInParameter(comSearch, "@BussinessType", DbType.Int32, cs.BussinessType);
                objDb.AddInParameter(comSearch, "@StreetName", DbType.String, cs.StreetName);
                objDb.AddInParameter(comSearch, "@City", DbType.Int32, cs.City);
                objDb.AddInParameter(comSearch, "@Status", DbType.String, cs.Status);
                objDb.AddInParameter(comSearch, "@Bit", DbType.Int32, cs.Bit);
                objDb.AddInParameter(comSearch, "@Decider", DbType.String, cs.Decider);
                objDb.AddInParameter(comSearch, "@vcrStatus", DbType.String, cs.vcrStatus);

                // The connection is only attached, not opened: Fill opens it for the query and
                // returns it to its closed state, and the using block disposes it.
                using (DbConnection objConn = objDb.CreateConnection())
                {
                    daEnquiry.SelectCommand = comSearch;
                    daEnquiry.SelectCommand.Connection = objConn;
                    // Fill adds one DataTable per result set the procedure returns, named Table,
                    // Table1 and so on.
                    daEnquiry.Fill(dsEnquiry);
                }
                return dsEnquiry;
            }
            catch (SqlException ex)
            {
                // SQL and other errors reach the caller, so an empty DataSet always means no match.
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private static DataSet GetTaskForReport(TaskReport TR)
        {
            // Same pattern as the enquiry report: any error is rethrown to the caller.
            DataSet dsEnquiry = new DataSet(); 
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();
                DbDataAdapter daEnquiry = objDb.GetDataAdapter();
                // The task report uses its own procedure, proc_SearchEnquiryForTask, with a
                // smaller filter set than the enquiry report.
                DbCommand comSearch = objDb.GetStoredProcCommand("proc_SearchEnquiryForTask");   
                objDb.AddInParameter(comSearch, "@Clienttype", DbType.String, TR.Clienttype);
                objDb.AddInParameter(comSearch, "@EnquiryType", DbType.Int32, TR.EnquiryType);
                objDb.AddInParameter(comSearch, "@UserId", DbType.Int32, TR.UserId);
                objDb.AddInParameter(comSearch, "@FromDate", DbType.String, TR.FromDate);
                objDb.AddInParameter(comSearch, "@ToDate", DbType.String, TR.ToDate);
                objDb.AddInParameter(comSearch, "@Status", DbType.String, TR.Status);
                // EnquiryId and CustomerId are passed as strings, so the entity's text values are
                // sent as they are.
                objDb.AddInParameter(comSearch, "@EnquiryId", DbType.String, TR.EnquiryId);
                objDb.AddInParameter(comSearch, "@CustomerId", DbType.String, TR.CustomerId);
                objDb.AddInParameter(comSearch, "@Bit", DbType.Int32, TR.Bit);
                using (DbConnection objConn = objDb.CreateConnection())
                {
                    daEnquiry.SelectCommand = comSearch;
                    daEnquiry.SelectCommand.Connection = objConn;
                    daEnquiry.Fill(dsEnquiry);
                }
                return dsEnquiry;
            }
            catch (SqlException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    
    }
}
