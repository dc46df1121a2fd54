/*
 * Writes and reads SM-to-DC allotments and warranties through stored procedures. Each public write
 * method is a thin wrapper that fixes an operation letter and calls one private helper. The helper
 * resets the ref outputs, serializes its entity or array to XML and runs one procedure with
 * ExecuteNonQuery. It turns any exception into retVal -1 for a SqlException or -2 otherwise. The
 * two view methods fill a DataSet from one procedure and rethrow every exception.
 */
using System.Data.Common;
using CRM.Common;
using CRM.Entity;
using System;

namespace CRM.Dal
{
    public class dlSM_DC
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
        /// Sends one UnAllotSMForDC and an array of AllotedSMToDC to proc_InsertIntoService in a
        /// single call, so the procedure receives both documents together.
        /// </summary>
        public static void AddRecord(UnAllotSMForDC SMForDC,
            AllotedSMToDC[] SMToDC,ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("I", SMForDC, SMToDC, ref retVal,
                                         ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Identical to AddRecord except that it calls proc_InsertIntoService_New. The C# side
        /// sends the same three parameters either way, so the choice of method only changes which
        /// procedure runs.
        /// </summary>
        public static void AddRecordNew(UnAllotSMForDC SMForDC,
            AllotedSMToDC[] SMToDC, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperationsNew("I", SMForDC, SMToDC, ref retVal,
                                         ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Takes a single AllotedSMToDC rather than an array and always sends U to
        /// cms_updateDCStatus.
        /// </summary>
        public static void ModifyRecord(AllotedSMToDC SMToDC, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations_Modify("U", SMToDC, ref retVal, ref affectedRecords,
                                           ref errorDescription);

        }

        public static void Add_Warranty(CreateWarranty CW, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOpeartion_AddWarranty("I", CW, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// The only writer here that sends plain typed parameters rather than XML.
        /// </summary>
        public static void Update_SM_Details(int serID, string AllotedComments, DateTime FollowupDate, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperation_UpdateSMDetails(serID, AllotedComments, FollowupDate, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static void DBOperations(string operationType, UnAllotSMForDC SMForDC,
            AllotedSMToDC[] SMToDC, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Resetting first means that on success retVal is 0 and errorDescription empty, and on
            // failure affectedRecords is 0, so retVal alone tells the outcome.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // These calls run before the try, so a null SMForDC or SMToDC throws
            // NullReferenceException from GetType to the caller rather than producing retVal -2.
            string xmlSMForDC = CommonMethod.GetXML(SMForDC, SMForDC.GetType());
            string xmlSMToDC = CommonMethod.GetXML(SMToDC, SMToDC.GetType());
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("proc_InsertIntoService");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@SM_For_DC", System.Data.DbType.Xml, xmlSMForDC);
                    database.AddInParameter(comd, "@SM_To_DC", System.Data.DbType.Xml, xmlSMToDC);
                    database.AddInParameter(comd, "@TaskOprns", System.Data.DbType.String, operationType);

                    // ExecuteNonQuery returns the total rows changed by the procedure, or -1 when
                    // it reports none (for example under SET NOCOUNT ON). A -1 here does not
                    // signal failure; failures show only in retVal.
                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // The exception text is discarded. Callers get a fixed message and tell a
                // SqlException (-1) apart from any other exception (-2) by retVal alone.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }


        }

        private static void DBOperationsNew(string operationType, UnAllotSMForDC SMForDC,
            AllotedSMToDC[] SMToDC, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            string xmlSMForDC = CommonMethod.GetXML(SMForDC, SMForDC.GetType());
            string xmlSMToDC = CommonMethod.GetXML(SMToDC, SMToDC.GetType());
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    // The only difference from DBOperations is this procedure name. The parameter
                    // list is duplicated, so editing one method leaves the other unchanged.
                    DbCommand comd = database.GetStoredProcCommand("proc_InsertIntoService_New");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@SM_For_DC", System.Data.DbType.Xml, xmlSMForDC);
                    database.AddInParameter(comd, "@SM_To_DC", System.Data.DbType.Xml, xmlSMToDC);
                    database.AddInParameter(comd, "@TaskOprns", System.Data.DbType.String, operationType);

                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }


        }

        private static void DBOpeartion_AddWarranty(string operationType, CreateWarranty CW, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // A null CW throws NullReferenceException here, before the try, and reaches the
            // caller.
            string xmlCW = CommonMethod.GetXML(CW, CW.GetType());
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("cms_InsertIntoWarranty");
                    comd.Connection = con;
                    con.Open();
                    // The whole warranty goes as one XML document; no separate id parameter is
                    // sent.
                    database.AddInParameter(comd, "@Warranty", System.Data.DbType.Xml, xmlCW);
                    database.AddInParameter(comd, "@TaskOprns", System.Data.DbType.String, operationType);

                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        private static void DBOperations_Modify(string operationType, AllotedSMToDC SMToDC, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serializes a single object rather than an array, unlike the insert helpers.
            string xmlSMToDC = CommonMethod.GetXML(SMToDC, SMToDC.GetType());
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("cms_updateDCStatus");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@SM_To_DC", System.Data.DbType.Xml, xmlSMToDC);
                    database.AddInParameter(comd, "@TaskOprns", System.Data.DbType.String, operationType);

                    // The row count follows the same ExecuteNonQuery rules as in DBOperations, so
                    // a status update that matches no row leaves both affectedRecords and retVal
                    // at 0.
                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        private static void DBOperation_UpdateSMDetails(int serID, string AllotedComments, DateTime FollowupDate, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            // Nothing is serialized before the try, so every exception in this method becomes a
            // retVal code rather than escaping to the caller.
            retVal = 0;
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("proc_UpdateSMDetail_AfterAllot");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@serID", System.Data.DbType.Int32, serID);
                    database.AddInParameter(comd, "@AllotedComments", System.Data.DbType.String, AllotedComments);
                    // FollowupDate is sent as DbType.DateTime. A value outside SQL Server's
                    // datetime range, such as an unset DateTime.MinValue, is rejected when the
                    // command executes and ends up in one of the catch branches.
                    database.AddInParameter(comd, "@FollowupDate", System.Data.DbType.DateTime, FollowupDate);

                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }


        public static System.Data.DataSet View_DC_Assigned(int SM_ID)
        {
            return View_DC_Assigned_Details(SM_ID);
        }

        private static System.Data.DataSet View_DC_Assigned_Details(int SM_ID)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {
                // The id is wrapped in an AllotedSMToDC, serialized and sent as XML under @SM_ID,
                // so the procedure receives an XML document rather than an integer.
                AllotedSMToDC AllSM = new AllotedSMToDC();
                AllSM.SM_Id = SM_ID;

                string xmlSMToDC = CommonMethod.GetXML(AllSM, AllSM.GetType());
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter da = database.GetDataAdapter();
                DbCommand comd = database.GetStoredProcCommand("cms_ViewDCAssigned");
                database.AddInParameter(comd, "@SM_ID", System.Data.DbType.Xml, xmlSMToDC);


                using (DbConnection conn = database.CreateConnection())
                {
                    da.SelectCommand = comd;
                    da.SelectCommand.Connection = conn;
                    // Fill opens and closes the connection itself and adds each result set as its
                    // own table in ds.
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

        public static System.Data.DataSet View_AMC_Complaint()
        {
            return View_AMC_Complaint_Details();
        }

        private static System.Data.DataSet View_AMC_Complaint_Details()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            try
            {


                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter da = database.GetDataAdapter();
                // No parameters are sent, so the result depends only on the procedure and the
                // data, not on the caller.
                DbCommand comd = database.GetStoredProcCommand("crm_proc_GetAMC_Complaint_Details");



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
                // Both catch branches rethrow unchanged, so these readers surface failures as
                // exceptions while the write helpers turn them into retVal codes.
                throw;
            }
            catch (System.Exception e)
            {
                throw;
            }
        }

        
    }
}
