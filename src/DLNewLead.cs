/*
 * Saves and reads enquiry (new lead) records through two stored procedures. AddRecord,
 * DeleteRecord and ModifyRecord differ only in the one-letter operation code (I, D or U) they hand
 * to DBOperations. DBOperations serializes the lead and its product array to XML strings and
 * passes both, plus the code, to CRM_Enquiry. Save failures do not throw; they are reported
 * through the ref parameters. Reads go through GetNewLeadDetails, which sends an XML-serialized
 * NewLead carrying only the requested EnquiryId and rethrows any error.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class DLNewLead
    {
        static string _User;

        /// <summary>
        /// Static, so one value is shared by every caller in the process; setting it for one
        /// request changes it for all.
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

        public static void AddRecord(NewLead NL, Product[] Prod, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("I", NL, Prod, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void DeleteRecord(NewLead NL, Product[] Prod, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("D", NL, Prod, ref retVal, ref affectedRecords, ref errorDescription);
        }
        public static void ModifyRecord(NewLead NL, Product[] Prod, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            DBOperations("U", NL, Prod, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Passes EnquiryId 0; which rows come back for 0 is decided by CRM_BindSingleEnquiry.
        /// </summary>
        public static DataSet GetNewLead()        {
            return GetNewLeadDetails(0);
        }

        public static DataSet GetNewLead(int EnquiryId)
        {
            return GetNewLeadDetails(EnquiryId);
        }
        private static void DBOperations(string operationType, NewLead NL, Product[] Prod, ref Int32 retVal, ref Int32 affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serialization runs before the try block, so a null NL or Prod throws
            // NullReferenceException at GetType() and reaches the caller instead of setting
            // retVal.
            string vEnqMast = CommonMethod.GetXML(NL, NL.GetType());
            string vEnqProd = CommonMethod.GetXML(Prod, Prod.GetType());
            try
            {
                Database objDb = DatabaseFactory.CreateDatabase();

                using (DbConnection objConn = objDb.CreateConnection())
                {
                    DbCommand objComm = objDb.GetStoredProcCommand("CRM_Enquiry");
                    objComm.Connection = objConn;
                    // ExecuteNonQuery, unlike DbDataAdapter.Fill, does not open a closed
                    // connection, so it is opened explicitly here.
                    objConn.Open();

                    objDb.AddInParameter(objComm, "@EnquiryMaster", DbType.Xml, vEnqMast);
                    objDb.AddInParameter(objComm, "@EnquiryProduct", DbType.Xml, vEnqProd);
                    objDb.AddInParameter(objComm, "@EOprn", DbType.String, operationType);
                    affectedRecords = objComm.ExecuteNonQuery();

                    objConn.Close();
                }
            }
            catch (SqlException sqlEx)
            {
                // Outcome codes: retVal stays 0 on success, becomes -1 for a SqlException and -2
                // for any other exception; the exception itself is not kept, only a fixed message.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }

        private static DataSet GetNewLeadDetails(int EnquiryId)
        {
            DataSet dsEnquiryDetails = new DataSet();
            try
            {
                NewLead NL = new NewLead();
                NL.EnquiryId = EnquiryId;
                string vEnqDetail = CommonMethod.GetXML(NL, NL.GetType());
                Database objDb = DatabaseFactory.CreateDatabase();
                DbDataAdapter daEnquiryDetails = objDb.GetDataAdapter();
                DbCommand objCommView = objDb.GetStoredProcCommand("CRM_BindSingleEnquiry");
                // The id travels inside a whole NewLead serialized as XML rather than as an
                // integer, which is why the parameter is typed DbType.Xml.
                objDb.AddInParameter(objCommView, "@EnquiryId", DbType.Xml, vEnqDetail);
                using (DbConnection objConn = objDb.CreateConnection())
                {
                    daEnquiryDetails.SelectCommand = objCommView;
                    daEnquiryDetails.SelectCommand.Connection = objConn;
                    daEnquiryDetails.Fill(dsEnquiryDetails);
                   
                }
                return dsEnquiryDetails;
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
