/*
 * Saves a final invoice together with three arrays of line entities in one stored procedure call,
 * with each part serialized to its own XML parameter. AddRecord is the only entry point and always
 * uses operation I. The outcome codes come back through the ref arguments, and the procedure's
 * first result set comes back as a DataTable.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CRM.Common;
using CRM.Entity;
using System.Data.SqlClient;
namespace CRM.Dal
{
    public class Dal_FinalInvoice
    {
        private static string _user;

        public static string User
        {
            get { return Dal_FinalInvoice._user; }
            set { Dal_FinalInvoice._user = value; }
        }

        public static DataTable AddRecord(Ent_FinalInvoice FI, Ent_SIProduct[] SIP, Ent_DCRetProduct[] DCP, DC_Return_Account_Drec[] DCAD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", FI, SIP, DCP, DCAD, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// retVal is 0 on success, -1 after a SqlException and -2 after any other exception, and
        /// affectedRecords stays 0. tblNew is returned on every path, so the result is never null,
        /// though it may be empty after a failure.
        /// </summary>
        private static DataTable DBOperations(string operationType, Ent_FinalInvoice FI, Ent_SIProduct[] SIP, Ent_DCRetProduct[] DCP, DC_Return_Account_Drec[] DCAD, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DataTable tblNew = new DataTable();
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            // Serialization runs before the try, so a null argument throws NullReferenceException
            // to the caller rather than setting retVal.
            string xmlMainParam = CommonMethod.GetXML(FI, FI.GetType());
            string xmlSIProductParam = CommonMethod.GetXML(SIP, SIP.GetType());
            string xmlDCProductParam = CommonMethod.GetXML(DCP, DCP.GetType());
            string xmlAccDebitParam = CommonMethod.GetXML(DCAD, DCAD.GetType());
            try
            {
                Database Db = DatabaseFactory.CreateDatabase();
                DbDataAdapter dbAdapter = Db.GetDataAdapter();
                using (DbConnection dbConnection = Db.CreateConnection())
                {
                    DbCommand dbCommand = Db.GetStoredProcCommand("proc_Insert_FinalInvoiceDetails");
                    dbCommand.Connection = dbConnection;
                    dbConnection.Open();
                    Db.AddInParameter(dbCommand, "@FinalInvoiceMain", DbType.Xml, xmlMainParam);
                    Db.AddInParameter(dbCommand, "@SIProduct", DbType.Xml, xmlSIProductParam);
                    Db.AddInParameter(dbCommand, "@DCRetProduct", DbType.Xml, xmlDCProductParam);
                    Db.AddInParameter(dbCommand, "@FinalInvAccDrec", DbType.Xml, xmlAccDebitParam);
                    Db.AddInParameter(dbCommand, "@TaskOprns", DbType.String, operationType);
                    dbAdapter.SelectCommand = dbCommand;
                    dbAdapter.SelectCommand.Connection = dbConnection;
                    // Fill(DataTable) loads only the first result set. Because the connection is
                    // already open, Fill leaves it open, and the Close below plus the end of the
                    // using block release it.
                    dbAdapter.Fill(tblNew);
                    dbConnection.Close();
                }
                return tblNew;
            }
            catch (SqlException)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return tblNew;
            }
            catch (Exception)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return tblNew;
            }
        }
    }
}
