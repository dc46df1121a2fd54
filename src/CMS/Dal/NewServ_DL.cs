/*
 * Two static data-access classes pass entity objects to stored procedures, mostly as XML. Most
 * calls serialize their inputs with CommonMethod.GetXML, get a Database from the default
 * configuration, run one procedure and map the result back. The service search returns a list of
 * entities, and the service and complaint lookups return the raw DataSet. The writes report
 * through ref arguments, where retVal is 0 on success, -1 after a SqlException and -2 after any
 * other exception. Each static User property holds one value shared by every caller in the
 * process.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CRM.Common;
using CRM.Entity;
using System.Data.SqlClient;
using CRM.Entity.CMS.Entity;

namespace CRM.Dal.CMS.Dal
{
    public class DL_AllotedServiceSearch
    {
        private static string _user;

        public static string User
        {
            get { return DL_AllotedServiceSearch._user; }
            set { DL_AllotedServiceSearch._user = value; }
        }

        /// <summary>
        /// Public entry point; it delegates unchanged to DBSearchServices and passes that method's
        /// null-on-failure result straight through.
        /// </summary>
        public static List<Ent_Result_AllotedService> SearchResult(Ent_Alloted_ServiceSearch obj)
        {
            return DBSearchServices(obj);
        }

        /// <summary>
        /// Returns one entity per row of the search procedure. The list is empty when no row
        /// matches, and the method returns null when anything throws, including a conversion
        /// failure on a single row, so callers must tell null apart from an empty list.
        /// </summary>
        private static List<Ent_Result_AllotedService> DBSearchServices(Ent_Alloted_ServiceSearch obj)
        {
            try
            {
                // The search criteria travel as one XML document, which is the procedure's only
                // parameter.
                string xmlTaskParam = CommonMethod.GetXML(obj, obj.GetType());

                Database Db = DatabaseFactory.CreateDatabase();
                DbCommand dbCommand = Db.GetStoredProcCommand("Proc_Get_Services_For_ServPerson");

                Db.AddInParameter(dbCommand, "@search", DbType.Xml, xmlTaskParam);

                IDataReader reader = Db.ExecuteReader(dbCommand);
                List<Ent_Result_AllotedService> retVal;

                // Disposing the reader at the end of this block closes it, which also releases the
                // connection the library opened for ExecuteReader; the return inside the block
                // still runs that disposal.
                using (IDataReader dr = reader)
                {
                    retVal = new List<Ent_Result_AllotedService>();
                    while (dr.Read())
                    {
                        {
                            Ent_Result_AllotedService retObj = new Ent_Result_AllotedService();

                            // Integer columns go through ToString and Convert.ToInt32. A NULL
                            // reads as an empty string, which throws FormatException, so one NULL
                            // in intServRec_ID, intReason, intCallStatus or intLedgerID makes the
                            // whole call return null.
                            retObj.intServRec_ID = Convert.ToInt32(dr["intServRec_ID"].ToString());
                            retObj.vcrServiceID = dr["vcrServiceID"].ToString();
                            retObj.intReason = Convert.ToInt32(dr["intReason"].ToString());
                            retObj.value = dr["value"].ToString();
                            retObj.intCallStatus = Convert.ToInt32(dr["intCallStatus"].ToString());
                            // Date columns are kept as the text ToString produces, which for a
                            // DateTime value follows the current culture; a NULL becomes an empty
                            // string, not an error.
                            retObj.dtDate = dr["dtDate"].ToString();
                            retObj.intLedgerID = Convert.ToInt32(dr["intLedgerID"].ToString());
                            retObj.vcrLedgerName = dr["vcrLedgerName"].ToString();
                            retObj.dtFollowUpDate = dr["dtFollowUpDate"].ToString();
                            retObj.vcrAllotedComments = dr["vcrAllotedComments"].ToString();

                            retVal.Add(retObj);
                        }
                    }
                    return retVal;
                }
            }
            catch (SqlException)
            {
                // SqlException must be caught before the general Exception it derives from; here
                // both paths give the same null.
                return null;
            }
            catch (Exception)
            {
                return null;
            }

        }


        /// <summary>
        /// Rethrows any failure, so an empty result always means no service.
        /// </summary>
        public static DataSet GetServiceByServiceID(int ServiceID)
        {
            DataSet ds = new DataSet();

            try
            {
                Ent_GetParameterForService obj = new Ent_GetParameterForService();
                // The id is wrapped in a parameter entity so it can travel as XML like the other
                // calls; for example, ServiceID 42 becomes that object's intServRec_ID.
                obj.intServRec_ID = ServiceID;
                string xmlTaskParam = CommonMethod.GetXML(obj, obj.GetType());

                Database Db = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdapter = Db.GetDataAdapter();
                DbCommand dbCommand = Db.GetStoredProcCommand("Proc_Get_Services_For_Binding");

                Db.AddInParameter(dbCommand, "@binding", DbType.Xml, xmlTaskParam);

                // Fill opens this closed connection itself and closes it again once loading ends;
                // each result set of the procedure becomes its own table in ds, named Table,
                // Table1 and so on.
                using (DbConnection dbConnection = Db.CreateConnection())
                {
                    dbAdapter.SelectCommand = dbCommand;
                    dbAdapter.SelectCommand.Connection = dbConnection;
                    dbAdapter.Fill(ds);

                }


                return ds;
            }
            catch (SqlException)
            {

                // Both handlers rethrow unchanged, so database and other errors reach the caller
                // with their original stack trace.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Always passes operation U; the result string and the ref codes come from DBOperations.
        /// </summary>
        public static string AddServiceRecords(Ent_InsertUpdateForService IU_Service, Ent_IU_ForServiceProduct[] IU_SerProduct, Ent_IU_ForServiceCustFeedback IU_CustFeed, Ent_IU_ForServicePerson IU_ServicePerson, Ent_IU_ForServiceOutwardProduct[] IU_ServiceOutWardProduct, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", IU_Service, IU_SerProduct, IU_CustFeed, IU_ServicePerson, IU_ServiceOutWardProduct, ref retVal, ref affectedRecords, ref errorDescription);
        }


            /// <summary>
            /// Performs the DB operations by passing the values from UI to XML parameter of SP.
            /// </summary>
            /// <param name="operationType">Type of DB Operation (I/U/D).</param>
            /// <param name="retVal">Return value</param>
            /// <param name="errorDescription">Returns the error value.</param>
        protected static string DBOperations(string operationType, Ent_InsertUpdateForService IU_Service, Ent_IU_ForServiceProduct[] IU_SerProduct, Ent_IU_ForServiceCustFeedback IU_CustFeed, Ent_IU_ForServicePerson IU_ServicePerson, Ent_IU_ForServiceOutwardProduct[] IU_ServiceOutWardProduct, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The ref outputs are reset first, so values from an earlier call never leak through.
            // affectedRecords stays 0 on every path here, and Result keeps Failed unless the
            // procedure returns a row.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            string Result = "Failed";

            // Serialization sits outside the try, so a null argument throws NullReferenceException
            // at GetType straight to the caller instead of setting retVal.
            string xmlServiceParam = CommonMethod.GetXML( IU_Service, IU_Service.GetType());
            string xmlProductParam = CommonMethod.GetXML(IU_SerProduct, IU_SerProduct.GetType());
            string xmlCustFeedParam = CommonMethod.GetXML(IU_CustFeed, IU_CustFeed.GetType());
            string xmlServicePerson = CommonMethod.GetXML(IU_ServicePerson, IU_ServicePerson.GetType());
            string xmlServiceOutwardProduct = CommonMethod.GetXML(IU_ServiceOutWardProduct, IU_ServiceOutWardProduct.GetType());
            
            
            try
            {
                Database Db = DatabaseFactory.CreateDatabase();
                using (DbConnection dbConnection = Db.CreateConnection())
                {

                    DbCommand dbCommand = Db.GetStoredProcCommand("Proc_InsertUpdateServiceRecords");
                    dbCommand.Connection = dbConnection;
                    dbConnection.Open();

                    Db.AddInParameter(dbCommand, "@ServiceRec", DbType.Xml, xmlServiceParam);
                    Db.AddInParameter(dbCommand, "@ServiceRecProduct", DbType.Xml, xmlProductParam);
                    Db.AddInParameter(dbCommand, "@ServiceCustFeed", DbType.Xml, xmlCustFeedParam);
                    Db.AddInParameter(dbCommand, "@ServicePerson", DbType.Xml, xmlServicePerson);
                    Db.AddInParameter(dbCommand, "@ServiceOutwardProduct", DbType.Xml, xmlServiceOutwardProduct);
                    Db.AddInParameter(dbCommand, "@TaskOprns", DbType.String, operationType);

                    DataSet ds = Db.ExecuteDataSet(dbCommand);
                   
                    // Only the second result set is read, so the procedure must return at least
                    // two. A missing Tables[1] throws IndexOutOfRangeException, which lands in the
                    // general handler as retVal -2 with Result still Failed. An empty second table
                    // also leaves Failed; otherwise Result is the Result column of its first row.
                    DataTable Dt = ds.Tables[1];

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        Result = ds.Tables[1].Rows[0]["Result"].ToString();
                    
                    }
                    dbConnection.Close();
                }
                return Result;
            }
            catch (SqlException)
            {
                // Database errors and other errors differ only by retVal, -1 here and -2 below;
                // the message is fixed text, not the exception's own message.
                errorDescription = "Database error occur contact admin";
                retVal = -1;

                return Result;
            }
            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;

                return Result;
            }
        }

    }

    public class DLCompaint
    {
        private static string _user;

        public static string User
        {
            get { return DLCompaint._user; }
            set { DLCompaint._user = value; }

        }

        /// <summary>
        /// Add, delete and modify differ only in the operation letter (I, D or U) passed to the
        /// shared DBOperations; results come back only through the ref arguments.
        /// </summary>
        public static void AddRecord(ComplaintDetails cp, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

            DBOperations("I", cp, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void DeleteRecord(ComplaintDetails cp, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

            DBOperations("D", cp, ref retVal, ref affectedRecords, ref errorDescription);

        }

        public static void ModifyRecord(ComplaintDetails cp, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("U", cp, ref retVal, ref affectedRecords, ref errorDescription);

        }
        
        /// <summary>
        /// Runs proc_CMS_CreateComplaint with the complaint as XML and the operation letter. retVal
        /// stays 0 on success and becomes -1 or -2 on failure, and no exception escapes once the
        /// try is entered.
        /// </summary>
        private static void DBOperations(string operationType, ComplaintDetails cp, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // This runs before the try, so a null cp throws NullReferenceException to the caller
            // rather than setting retVal.
            string xmlTaskParam = CommonMethod.GetXML(cp, cp.GetType());

            try
            {
                Database Db = DatabaseFactory.CreateDatabase();
                using (DbConnection dbConnection = Db.CreateConnection())
                {
                    DbCommand dbCommand = Db.GetStoredProcCommand("proc_CMS_CreateComplaint");
                    dbCommand.Connection = dbConnection;
                    dbConnection.Open();

                    Db.AddInParameter(dbCommand, "@ComplaintXML", DbType.Xml, xmlTaskParam);
                    Db.AddInParameter(dbCommand, "@operation", DbType.String, operationType);

                    // ExecuteNonQuery returns the row count SQL Server reports for the procedure's
                    // statements. It is -1 when the procedure reports none, for example under SET
                    // NOCOUNT ON, so 0 or -1 alone does not mean failure.
                    affectedRecords = dbCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }
            }
            catch (SqlException)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        public static DataSet GetTask(int ComplaintId)
        {
            // Delegates to GetTaskDetails, and any exception from it reaches the caller.
            return GetTaskDetails(ComplaintId);
        }

        /// <summary>
        /// Rethrows any failure, so an empty DataSet always means a missing complaint.
        /// </summary>
        private static DataSet GetTaskDetails(int ComplaintId)
        {
            DataSet ds = new DataSet();
      
            try
            {
                Database Db = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdapter = Db.GetDataAdapter();
                DbCommand dbCommand = Db.GetStoredProcCommand("proc_CMS_BindSingleComplaint");

                // Unlike the other calls here, the id goes as a plain Int32 parameter rather than
                // as XML.
                Db.AddInParameter(dbCommand, "@intCompId", DbType.Int32, ComplaintId);

                // Fill opens and closes the connection itself; each result set from
                // proc_CMS_BindSingleComplaint becomes a table of ds.
                using (DbConnection dbConnection = Db.CreateConnection())
                {   
                    dbAdapter.SelectCommand = dbCommand;
                    dbAdapter.SelectCommand.Connection = dbConnection;
                    dbAdapter.Fill(ds);

                }
                return ds;
            }
            catch (SqlException)
            {
                
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }

    
}
