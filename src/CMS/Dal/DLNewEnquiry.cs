/*
 * Persists and reads client enquiries through SQL Server stored procedures using the Enterprise
 * Library data block. The three public write methods differ only in the operation code ("I", "D"
 * or "U") they pass to one private routine. That routine serializes the enquiry, its products,
 * new-client details, destinations and customer to XML and sends all of them in a single procedure
 * call. Write failures come back through ref parameters rather than exceptions, while the read
 * methods fill a DataSet and let exceptions reach the caller. The static User property holds one
 * value for the whole application domain, shared by every caller.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

using CRM.Entity.CMS.Entity;

namespace CRM.Dal.CMS.Dal
{
    /// <summary>
    /// Code to add, edit and delete new client enquiries
    /// </summary>
    public class DLNewEnquiry
    {
        static string m_User;
        public static string User
        {
            set { DLNewEnquiry.m_User = value; }
            get { return DLNewEnquiry.m_User; }
        }
        /// <summary>
        /// Inserts by sending operation code "I". retVal is 0 on success, -1 after a database error
        /// and -2 after any other error, and errorDescription is set to match.
        /// </summary>
        public static void AddRecord(NewEnquiry NL, Product[] Prod, newClientEntity En, CRM.Entity.CMS.Entity.DestinationEntity[] Dx, CRM.Entity.CMS.Entity.Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("I", CRM.Common.CONSTANTVALUE.Decider, NL, Prod, En, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }
        /// <summary>
        /// Sends operation code "D"; the full set of XML documents is still built and sent for a
        /// delete.
        /// </summary>
        public static void DeleteRecord(NewEnquiry NL, Product[] Prod, newClientEntity En, CRM.Entity.CMS.Entity.DestinationEntity[] Dx, CRM.Entity.CMS.Entity.Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("D", CRM.Common.CONSTANTVALUE.Decider, NL, Prod, En, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }
        public static void ModifyRecord(NewEnquiry NL, Product[] Prod, newClientEntity En, CRM.Entity.CMS.Entity.DestinationEntity[] Dx, CRM.Entity.CMS.Entity.Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("U", CRM.Common.CONSTANTVALUE.Decider, NL, Prod, En, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }
        /// <summary>
        /// Runs the same single-enquiry lookup with EnquiryId 0.
        /// </summary>
        public static DataSet GetNewClient()
        {
            return GetNewClientDetails(0);
        }
        public static DataSet GetNewClient(int EnquiryId)
        {
            return GetNewClientDetails(EnquiryId);
        }

        public static DataSet GetLedgerClient(int LedgerId, int AMCId)
        {
            return GetLedgerClientDetails(LedgerId, AMCId);
        }

        private static void DBOperations(string operationType, string Decider1, NewEnquiry NL, Product[] Prod, newClientEntity En, CRM.Entity.CMS.Entity.DestinationEntity[] Dx, CRM.Entity.CMS.Entity.Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serialization runs before the try block, so a null argument throws straight to the
            // caller (GetType on null) instead of producing retVal -1 or -2.
            String xmlMaster = CommonMethod.GetXML(NL, NL.GetType());
            String XMLEnquiryProduct = CommonMethod.GetXML(Prod, Prod.GetType());

            String XmlPersonDet = CommonMethod.GetXML(c, c.GetType());

            String XMLDestiNew = CommonMethod.GetXML(Dx, Dx.GetType());
            String XmlNewClient = CommonMethod.GetXML(En, En.GetType());

            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    // One procedure handles insert, update and delete, and @EOprn tells it which.
                    // All five XML documents are sent every time.
                    System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("proc_CMS_NewClient");
                    cmd.Connection = conn;
                    conn.Open();
                    db.AddInParameter(cmd, "@EnquiryMaster", DbType.Xml, xmlMaster);
                    db.AddInParameter(cmd, "@EnquiryProduct", DbType.Xml, XMLEnquiryProduct);

                    db.AddInParameter(cmd, "@NewClientxml", DbType.Xml, XmlNewClient);

                    db.AddInParameter(cmd, "@newDestination", DbType.Xml, XMLDestiNew);

                    db.AddInParameter(cmd, "@PersonDetails", DbType.Xml, XmlPersonDet);

                    db.AddInParameter(cmd, "@EOprn", DbType.String, operationType);
                    db.AddInParameter(cmd, "@Decider", DbType.String, Decider1);

                    // affectedRecords takes the row count ADO.NET reports for the procedure.
                    // retVal is left at 0 on this path, so 0 means success.
                    affectedRecords = cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // A SqlException gives retVal -1 and a generic message; the exception's own text
                // is not passed on.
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
        /// Runs BindCustomerDetails with the ledger and AMC ids as plain integer parameters and
        /// returns every result set it produces.
        /// </summary>
        private static DataSet GetLedgerClientDetails(int LedgerId, int AMCId)
        {
            DataSet ds = new DataSet();
            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("BindCustomerDetails");
                db.AddInParameter(cmd, "@intLedgerId", DbType.Int32, LedgerId);
                db.AddInParameter(cmd, "@intAMCId", DbType.Int32, AMCId);
                // The connection is left closed: Fill opens it for the read and closes it again,
                // and the using block disposes it afterward.
                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (SqlException ex)
            {
                // Both catch blocks use a bare throw, so the original exception and its stack
                // trace reach the caller.
                string szMessage = ex.Message;
                throw;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                throw;
            }
        }

        private static DataSet GetNewClientDetails(int EnquiryId)
        {
            DataSet ds = new DataSet();
            try
            {
                NewEnquiry NL = new NewEnquiry();

                NL.EnquiryId = EnquiryId;
                String xmlSearchCriteria = CommonMethod.GetXML(NL, NL.GetType());
                Database db = DatabaseFactory.CreateDatabase();
                DbDataAdapter ad = db.GetDataAdapter();
                DbCommand cmd = db.GetStoredProcCommand("proc_CMS_BindSingleEnquiry");
                db.AddInParameter(cmd, "@EnquiryId", DbType.Xml, xmlSearchCriteria);

                using (DbConnection conn = db.CreateConnection())
                {
                    ad.SelectCommand = cmd;
                    ad.SelectCommand.Connection = conn;
                    ad.Fill(ds);
                }
                return ds;
            }
            catch (SqlException ex)
            {
                string szMessage = ex.Message;
                throw;
            }
            catch (Exception ex)
            {
                string szMessage = ex.Message;
                throw;
            }
        }

    }
}
