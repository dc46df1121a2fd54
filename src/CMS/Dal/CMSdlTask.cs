/*
 * Sends task-master, cash/bank pending and allocation data to one stored procedure for insert,
 * update or delete, and reads one task assignment back as a DataSet. The three public write
 * methods differ only in the operation code ("I", "D" or "U") they pass to DBOperations.
 * DBOperations serializes each argument to XML with CommonMethod.GetXML and hands all of it to the
 * procedure in a single call. Write failures come back through the ref parameters rather than as
 * exceptions, while GetTask lets its errors reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Xml;
using CRM.Common;
using CRM.Entity.CMS.Entity;

namespace CRM.Dal.CMS.Dal
{
    public class CMSdlTask
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process, across threads and
        /// requests.
        /// </summary>
        private static string sUser;

        public static string User
        {
            get { return sUser; }
            set { sUser = value; }
        }

        public static void AddRecord(TaskMaster t, AccountCashBankDrecPending[] acbdp, TaskallocationDetails tad,ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

                // Nothing is returned here; the caller reads the outcome from retVal,
                // affectedRecords and errorDescription after the call.
                DBOperations("I", t,acbdp, tad,ref retVal, ref affectedRecords, ref errorDescription);

        }

        public static void DeleteRecord(TaskMaster t, AccountCashBankDrecPending[] acbdp, TaskallocationDetails tad, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
                DBOperations("D", t, acbdp, tad, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void ModifyRecord(TaskMaster t, AccountCashBankDrecPending[] acbdp, TaskallocationDetails tad, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("U", t, acbdp, tad, ref retVal, ref affectedRecords, ref errorDescription);
        }


        private static void DBOperations(string operationType, TaskMaster t, AccountCashBankDrecPending[] acbdp, TaskallocationDetails tad, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The ref outputs are reset first so a caller reusing variables never sees values from
            // an earlier call; retVal stays 0 on success.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            
            // Serialization runs before the try block, so a null t, acbdp or tad throws straight
            // to the caller instead of setting retVal.
            string xmltaskmaster = CommonMethod.GetXML(t, t.GetType());
            string xmlAccountCashBankDrecPending = CommonMethod.GetXML(acbdp, acbdp.GetType());
            string xmltaskallocationdetails = CommonMethod.GetXML(tad, tad.GetType());

            Database ccms;

            try
            {
                ccms = DatabaseFactory.CreateDatabase();
                using (DbConnection connection = ccms.CreateConnection())
                {
                    
                    DbCommand dbCommand;
                    dbCommand = ccms.GetStoredProcCommand("sp_TaskMasterOperations");

                    dbCommand.Connection = connection;
                    connection.Open();

                    ccms.AddInParameter(dbCommand, "@TaskMaster", DbType.Xml, xmltaskmaster);
                    ccms.AddInParameter(dbCommand, "@AccountCashBankDrecPending", DbType.Xml, xmlAccountCashBankDrecPending);
                    ccms.AddInParameter(dbCommand, "@TaskallocationDetails", DbType.Xml, xmltaskallocationdetails);
                    // The operation code is sent as a plain string alongside the three XML
                    // documents, and the procedure picks its action from it.
                    ccms.AddInParameter(dbCommand, "@TaskOprns", DbType.String, operationType);

                    // affectedRecords receives whatever row count ExecuteNonQuery reports for the
                    // procedure.
                    affectedRecords=dbCommand.ExecuteNonQuery();

                    connection.Close();
                }
            }
            catch (SqlException)
            {
                // SQL Server errors map to retVal -1 and any other exception to -2; only the
                // generic message reaches the caller and the exception itself is dropped.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }


        public static DataSet GetTask(int TaskId, int AssignId,int ProjectId)
        {
            // Thin pass-through; all three ids go to the procedure unchanged as Int32 parameters.
            return (GetTaskDetails(TaskId, AssignId, ProjectId));
        }

        /// <summary>
        /// Fetches the details of one task assignment. Any error is rethrown to the caller.
        /// </summary>
        private static DataSet GetTaskDetails(int TaskId, int AssignId, int ProjectId)
        {
            DataSet result = new DataSet();
            try
            {
                Database ccms = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = ccms.GetDataAdapter();
                DbCommand dbCommand;

                dbCommand = ccms.GetStoredProcCommand("proc_GetSingleTaskEnqDetails");
                ccms.AddInParameter(dbCommand, "@intTaskId", DbType.Int32, TaskId);
                ccms.AddInParameter(dbCommand, "@intAssignId", DbType.Int32, AssignId);
                ccms.AddInParameter(dbCommand, "@intProjectId", DbType.Int32, ProjectId);
                using (DbConnection connection = ccms.CreateConnection())
                {
                    da.SelectCommand = dbCommand;
                    da.SelectCommand.Connection = connection;
                    // Fill opens the closed connection itself and closes it when done, so no
                    // explicit Open is needed; the using block then disposes the connection.
                    da.Fill(result);
                }
                return result;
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
