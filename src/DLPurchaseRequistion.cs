using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class DLPurchaseRequistion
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

        public static int AddRecord(PurchaseRequistion pr, PurchaseRequistionProduct[] prd, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", pr, prd, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int UpdateRecord(PurchaseRequistion pr, PurchaseRequistionProduct[] prd, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", pr, prd, ref retVal, ref affectedRecords, ref errorDescription);
        }

       

        private static int DBOperations(string operationType, PurchaseRequistion pr, PurchaseRequistionProduct[] prd, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int ScalarValue;
            // Serialization happens before the try block, so a null pr or prd throws
            // NullReferenceException out of the method instead of returning 0.
            string PurReq = CommonMethod.GetXML(pr, pr.GetType());
            string PurReqPro = CommonMethod.GetXML(prd, prd.GetType());
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();

                using (DbConnection objConn = objDb.CreateConnection())
                {
                    DbCommand objComm = objDb.GetStoredProcCommand("proc_Requistion_Operations");
                    objComm.Connection = objConn;
                    objConn.Open();

                    objDb.AddInParameter(objComm, "@xmlReqMaster", DbType.Xml, PurReq);
                    objDb.AddInParameter(objComm, "@xmlReqProduct", DbType.Xml, PurReqPro);
                    objDb.AddInParameter(objComm, "@TaskOprns", DbType.String, operationType);
                    // ExecuteScalar returns null when there is no row, which Convert.ToInt32 turns
                    // into 0; a DBNull value instead throws InvalidCastException, caught below as
                    // retVal -2.
                    ScalarValue=Convert.ToInt32(objComm.ExecuteScalar());
                    objConn.Close();

                    return ScalarValue;
                }
            }
            catch (SqlException sqlEx)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return 0;
            }
        }

    }
}
