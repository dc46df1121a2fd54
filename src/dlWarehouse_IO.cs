using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    /// <summary>
    /// Warehouse inward data access. Save errors are reported through the ref parameters; read
    /// errors are rethrown.
    /// </summary>
    public class dlWarehouse_IO
    {
        static string _User;

        /// <summary>
        /// Static property over _User, so one value is shared by every caller in the process.
        /// </summary>
        public static string User
        {
            get
            {
                return _User;
            }
            set
            {
                _User = value;
            }
        }

        public static void AddRecord(string InsertionType, Warehouse_Inward WI, Warehouse_Inward_Product WIP, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("I", InsertionType, WI, WIP, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static void DBOperations(string operationType, string InsertionType, Warehouse_Inward WI, Warehouse_Inward_Product WIP, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Both objects are serialized before the try block, so a null WI or WIP throws
            // NullReferenceException at GetType() to the caller instead of setting retVal.
            string WhInward = CommonMethod.GetXML(WI, WI.GetType());
            string WhInwardProduct = CommonMethod.GetXML(WIP, WIP.GetType());
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();

                using (DbConnection objConn = objDb.CreateConnection())
                {
                    DbCommand objComm = objDb.GetStoredProcCommand("proc_Insert_WarehouseInward");
                    objComm.Connection = objConn;
                    // Opened explicitly because ExecuteNonQuery, unlike Fill, does not open the
                    // connection itself.
                    objConn.Open();

                    objDb.AddInParameter(objComm, "@WarInward", DbType.Xml, WhInward);
                    objDb.AddInParameter(objComm, "@WarInwardProduct", DbType.Xml, WhInwardProduct);
                        objDb.AddInParameter(objComm, "@TaskOprns", DbType.String, operationType);
                    objDb.AddInParameter(objComm, "@InsertionType", DbType.String, InsertionType);
                    affectedRecords = objComm.ExecuteNonQuery();

                    objConn.Close();
                }
            }
            catch (SqlException sqlEx)
            {
                // retVal -1 marks a SqlException and -2 any other exception; 0 means success, and
                // affectedRecords then holds the count ExecuteNonQuery reported.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        /// <summary>
        /// All four ids are passed unchanged as Int32 parameters; how they narrow the result is up
        /// to proc_GetServiceDetails.
        /// </summary>
        public static DataSet View_Service(int intCompany_Id, int intCompany_Accounting_Year_ID, int intLocation_ID,int intProjectID)
        {
            return View_Service_Details(intCompany_Id,intCompany_Accounting_Year_ID, intLocation_ID,intProjectID);
        }

        /// <summary>
        /// Returns service details for the company, year, location and project. Any error is
        /// rethrown.
        /// </summary>
        private static DataSet View_Service_Details(int intCompany_Id, int intCompany_Accounting_Year_ID, int intLocation_ID,int intProjectID)
        {
            DataSet dsWarInvDetails = new DataSet();
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();
                DbDataAdapter dwarinv= objDb.GetDataAdapter();
                DbCommand objCommView = objDb.GetStoredProcCommand("proc_GetServiceDetails");
                objDb.AddInParameter(objCommView, "@intCompany_Id", DbType.Int32, intCompany_Id);
                objDb.AddInParameter(objCommView, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                objDb.AddInParameter(objCommView, "@intLocation_ID", DbType.Int32, intLocation_ID);
                objDb.AddInParameter(objCommView, "@intProjectID", DbType.Int32, intProjectID);
                // Fill opens the closed connection for the query and closes it again; the using
                // block then disposes it.
                using (DbConnection objConn = objDb.CreateConnection())
                {
                    dwarinv.SelectCommand = objCommView;
                    dwarinv.SelectCommand.Connection = objConn;
                    dwarinv.Fill(dsWarInvDetails); 
                }
                return dsWarInvDetails;
            }
            catch (SqlException sqlEx)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
 
 

        public static DataSet Single_Service(int ServiceId,String Type,int ProductID)
        {
            return Single_Service_Details(ServiceId,Type,ProductID);
        }

        /// <summary>
        /// Fetches one service by id, type and product. Errors are rethrown.
        /// </summary>
        private static DataSet Single_Service_Details(int ServiceId, String Type, int ProductID)
        {
            DataSet dsWarInvDetails = new DataSet();
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();
                DbDataAdapter dwarinv = objDb.GetDataAdapter();
                DbCommand objCommView = objDb.GetStoredProcCommand("proc_SingleServiceDetails");
                objDb.AddInParameter(objCommView, "@ServiceId", DbType.Int32, ServiceId );
                objDb.AddInParameter(objCommView, "@Type", DbType.String, Type);
                objDb.AddInParameter(objCommView, "@intProductId", DbType.Int32, ProductID); 
                using (DbConnection objConn = objDb.CreateConnection())
                {
                    dwarinv.SelectCommand = objCommView;
                    dwarinv.SelectCommand.Connection = objConn;
                    // Each result set from the procedure becomes its own DataTable in the returned
                    // DataSet.
                    dwarinv.Fill(dsWarInvDetails);
                }
                return dsWarInvDetails;
            }
            catch (SqlException sqlEx)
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
