/*
 * Writes tasks together with a CashBankDrecPending array, and reads single-task details, through
 * stored procedures. AddRecord, DeleteRecord and ModifyRecord differ only in the letter I, D or U
 * they pass to DBOperations. DBOperations serializes the task and the array to XML and sends them
 * with the caller's Enter and Tid values in one procedure call. GetTask reads through
 * GetTaskDetails, which fills a DataSet and rethrows failures.
 */
using System.Data.Common;
using CRM.Common;
using CRM.Entity;
using System.Collections.Generic;
using System;

namespace CRM.Dal
{
   public class dlTask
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

        public static void AddRecord(string Enter,int Tid, Task t,CashBankDrecPending[] cbd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations(Enter, Tid, "I", t,cbd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
         
        }

        public static void DeleteRecord(string Enter, int Tid ,Task t,CashBankDrecPending[] cbd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations(Enter, Tid, "D", t, cbd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
          
        }

        public static void ModifyRecord(string Enter, int Tid ,Task t,CashBankDrecPending[] cbd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations(Enter, Tid, "U",t,cbd, ref retVal, ref affectedRecords,
                                           ref errorDescription);
          
        }


        private static void DBOperations(string Enter, int Id ,string operationType,Task t,CashBankDrecPending[] cbd, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Resets the outputs first, so after success retVal is 0 and errorDescription is
            // empty. On failure affectedRecords stays 0, and only retVal (-1 for SqlException, -2
            // otherwise) and a fixed message report it.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Both serializations run before the try, so a null t or cbd throws
            // NullReferenceException to the caller instead of setting retVal.
            string xmlTaskMaster = CommonMethod.GetXML(t,t.GetType());
            string xmlCashBankDrecPending = CommonMethod.GetXML(cbd, cbd.GetType());
            try
            {

                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection con = database.CreateConnection())
                {
                    DbCommand comd = database.GetStoredProcCommand("proc_Crm_TaskMasterOperationsPending");
                    comd.Connection = con;
                    con.Open();
                    database.AddInParameter(comd, "@TaskMaster", System.Data.DbType.Xml, xmlTaskMaster);
                    database.AddInParameter(comd, "@CashBankDrecPending", System.Data.DbType.Xml, xmlCashBankDrecPending);
                    database.AddInParameter(comd, "@TaskOprns", System.Data.DbType.String, operationType);
                    database.AddInParameter(comd, "@Tid", System.Data.DbType.Int32, Id);
                    database.AddInParameter(comd, "@Enter", System.Data.DbType.String, Enter);
                    // affectedRecords is ExecuteNonQuery's count over everything the procedure
                    // changes, task and pending rows together, or -1 if the procedure suppresses
                    // counts.
                    affectedRecords = comd.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // The SqlException text is dropped; only the code and a fixed message leave this
                // method.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (System.Exception e)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }


        }

        /// <summary>
        /// To Get Task List
        /// </summary>
        /// <param name="TaskId">Int</param>
        /// <param name="AssignId">Int</param>
        /// <param name="ProjectId">Int</param> 
        /// <param name="intAssignById">Int</param>
        /// <param name="Tid">Int</param>
        /// <param name="Created">String</param>
        /// <returns>Data Set</returns>
        public static System.Data.DataSet GetTask(int TaskId, int AssignId, int ProjectId, int intAssignById, int Tid, string Created)
        {
            // Forwards all six filters unchanged. Whether the procedure treats any of them as
            // optional, for example a 0 id, is decided in proc_GetSingleTaskDetails.
            return GetTaskDetails(TaskId, AssignId, ProjectId, intAssignById, Tid, Created);
        }

        /// <param name="TaskId">Int</param>
        /// <param name="AssignId">Int</param>
        /// <param name="ProjectId">Int</param>  
        /// <param name="intAssignById">Int</param>
        /// <param name="Tid">Int</param>
        /// <param name="Created">String</param>
        /// <returns>Data Set</returns>

        private static System.Data.DataSet GetTaskDetails(int TaskId, int AssignId, int ProjectId, int intAssignById, int Tid, string Created)
        {
            // Any failure is rethrown, so an empty DataSet always means no task.
            System.Data.DataSet dsTask = new System.Data.DataSet();
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Data.Database database =
                    Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter da = database.GetDataAdapter();
                // Each argument maps to one named parameter, so the order of these calls does not
                // matter, unlike the positional array in ItemsDal.
                DbCommand comd = database.GetStoredProcCommand("proc_GetSingleTaskDetails");
                database.AddInParameter(comd, "@intTaskId", System.Data.DbType.Int32, TaskId);
                database.AddInParameter(comd, "@intAssignId", System.Data.DbType.Int32, AssignId);
                database.AddInParameter(comd, "@intProjectId", System.Data.DbType.Int32, ProjectId);
                database.AddInParameter(comd, "@intAssignById", System.Data.DbType.Int32, intAssignById);
                database.AddInParameter(comd, "@intTid", System.Data.DbType.Int32, Tid);
                database.AddInParameter(comd, "@vcrCreated", System.Data.DbType.String, Created);
                using (DbConnection conn = database.CreateConnection())
                {
                    da.SelectCommand = comd;
                    da.SelectCommand.Connection = conn;
                    // Fill opens and closes conn itself. The command is built before the
                    // connection exists and is attached just before Fill.
                    da.Fill(dsTask);
                }
                return dsTask;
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
