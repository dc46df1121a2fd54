using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
   public class DLSalesOrder
    {
        static string _User;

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

        public static void AddRecord(SalesOrder so, SalesOrderDrec[] sod, SalesOrderAddDrec_New[] soad, Ent_IncentiveUser[] IncUser, Get_fileupload[] getfileinfo, ItemParameterDetails[] para, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("I", so, sod, soad, IncUser, getfileinfo, para, ref retVal, ref affectedRecords, ref errorDescription);
        }
        
        public static void ModfiyRecord(SalesOrder so, SalesOrderDrec[] sod, SalesOrderAddDrec_New[] soad, Ent_IncentiveUser[] IncUser, Get_fileupload[] getfileinfo, ItemParameterDetails[] para, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("U", so, sod, soad, IncUser, getfileinfo, para, ref retVal, ref affectedRecords, ref errorDescription);
        }

        private static void DBOperations(string operationType, SalesOrder so, SalesOrderDrec[] sod, SalesOrderAddDrec_New[] soad, Ent_IncentiveUser[] IncUser, Get_fileupload[] getfileinfo, ItemParameterDetails[] para, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // All six inputs are serialized before the try block, so any null argument throws
            // NullReferenceException at GetType() and bypasses the retVal error codes.
            string soXml = CommonMethod.GetXML(so, so.GetType());
            string sodXml = CommonMethod.GetXML(sod, sod.GetType());
            string soadXml = CommonMethod.GetXML(soad, soad.GetType());
            string IncUserXml = CommonMethod.GetXML(IncUser, IncUser.GetType());
            string filenameXml = CommonMethod.GetXML(getfileinfo, getfileinfo.GetType());
            string ItemParaXml = CommonMethod.GetXML(para, para.GetType());
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();

                using (DbConnection objConn = objDb.CreateConnection())
                {
                    DbCommand objComm = objDb.GetStoredProcCommand("CRM_proc_InsertSalesOrderWithXML_New");
                    objComm.Connection = objConn;
                    objConn.Open();

                    objDb.AddInParameter(objComm, "@SalesOrder", DbType.Xml, soXml);
                    objDb.AddInParameter(objComm, "@SalesDrec", DbType.Xml, sodXml);
                    objDb.AddInParameter(objComm, "@SalesAddDrec", DbType.Xml, soadXml);
                    objDb.AddInParameter(objComm, "@IncentiveUser", DbType.Xml, IncUserXml);
                    objDb.AddInParameter(objComm, "@TaskOprns", DbType.String, operationType);
                    // The file info and item parameter XML are sent as DbType.String while the
                    // other four go as DbType.Xml; the text is the same either way, only the
                    // declared parameter type differs.
                    objDb.AddInParameter(objComm, "@xmlfileinfo", DbType.String, filenameXml);
                    objDb.AddInParameter(objComm, "@ItemParameterDetails", DbType.String, ItemParaXml);
                    // affectedRecords is the row count ExecuteNonQuery reports for the whole
                    // procedure run.
                    affectedRecords = objComm.ExecuteNonQuery();

                    objConn.Close();
                }
            }
            catch (SqlException sqlEx)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }
 
    }
}
