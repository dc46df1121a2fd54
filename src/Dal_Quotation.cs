/*
 * Writes quotations with their product, tax and expense lines through one stored procedure, and
 * reads quotation products by enquiry and VAT data by item, brand and size. AddRecord,
 * DeleteRecord and ModifyRecord pass "I", "D" or "U" to DBOperations. DBOperations serializes the
 * master record and the three line arrays to XML and sends them in one call, so the procedure
 * receives the whole quotation at once. The write path returns the procedure's scalar and reports
 * failures through retVal and errorDescription; the read paths return filled DataSets and rethrow
 * errors.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Xml;
using CRM.Common;
using CRM.Entity;

namespace CRM.Dal
{
    public class Dal_Quotation
    {
        /// <summary>
        /// Static field, so one value is shared by all callers in the process.
        /// </summary>
        private static string sUser;
        public static string User
        {
            get { return sUser; }
            set { sUser = value; }
        }
        public static int AddRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, Quatation_Expenses[] QExpenses, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

            // The returned int is the procedure's scalar result, or 0 when the call fails.
            return DBOperations("I", Quot, QProd, QTax, QExpenses, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int DeleteRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, Quatation_Expenses[] QExpenses, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("D", Quot, QProd, QTax, QExpenses, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int ModifyRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, Quatation_Expenses[] QExpenses, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", Quot, QProd, QTax, QExpenses, ref retVal, ref affectedRecords, ref errorDescription);
        }
        public static DataSet GetQuotation()
        {
            // The parameterless overload sends 0 as the enquiry id; what 0 selects is decided by
            // the procedure.
            return (GetQuotationDetails(0));
        }
        public static DataSet GetQuotation(int EnquiryId)
        {
            return (GetQuotationDetails(EnquiryId));

        }

        public static DataSet GetVat(int ItemMasterid, int BrandId, int SizeId)
        {
            return (GetVATDetails(ItemMasterid, BrandId, SizeId));
        }


        private static int DBOperations(string operationType, Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, Quatation_Expenses[] QExpenses, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int QuoteId1;
            // GetXML runs on each argument before the try, so a null Quot or array throws to the
            // caller rather than producing retVal -1 or -2.
            string xmlQtnMst = CommonMethod.GetXML(Quot, Quot.GetType());
            string xmlQtnProduct = CommonMethod.GetXML(QProd, QProd.GetType());
            string xmlQtnTax = CommonMethod.GetXML(QTax, QTax.GetType());
            string xmlQtnExpenses = CommonMethod.GetXML(QExpenses, QExpenses.GetType());
            Database crmMainDB;
            try
            {
                crmMainDB = DatabaseFactory.CreateDatabase();
                using (DbConnection connection = crmMainDB.CreateConnection())
                {
                    DbCommand dbCommand;

                    dbCommand = crmMainDB.GetStoredProcCommand("Proc_Crm_QtnOperations_New");
                    dbCommand.Connection = connection;
                    connection.Open();
                    crmMainDB.AddInParameter(dbCommand, "@xmlQtnMst", DbType.Xml, xmlQtnMst);
                    crmMainDB.AddInParameter(dbCommand, "@xmlQtnProduct", DbType.Xml, xmlQtnProduct);
                    crmMainDB.AddInParameter(dbCommand, "@xmlQtnTax", DbType.Xml, xmlQtnTax);
                    crmMainDB.AddInParameter(dbCommand, "@xmlQtnExpenses", DbType.Xml, xmlQtnExpenses);
                    // The operation code travels as a string next to the four XML documents.
                    crmMainDB.AddInParameter(dbCommand, "@QtnOprn", DbType.String, operationType);
                    // Convert.ToInt32 turns a null scalar into 0, while a DBNull scalar throws and
                    // lands in the general catch with retVal -2.
                    QuoteId1 = Convert.ToInt32(dbCommand.ExecuteScalar());
                    connection.Close();
                    // The key comes back only as the return value; affectedRecords keeps the 0 set
                    // above.
                    return QuoteId1;
                }
            }
            catch (SqlException)
            {
                // SQL Server errors give retVal -1 and other exceptions -2; both paths return 0,
                // so callers must check retVal to tell a failure from a returned 0.
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;
            }
        }


        private static DataSet GetQuotationDetails(int EnquiryId)
        {


            DataSet result = new DataSet();
            try
            {
                Quotation Quot = new Quotation();
                Quot.intQuotationId = EnquiryId;
                string xmlQtnMst = CommonMethod.GetXML(Quot, Quot.GetType());
                Database crmMainDB = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = crmMainDB.GetDataAdapter();
                DbCommand dbCommand;
                dbCommand = crmMainDB.GetStoredProcCommand("Proc_Crm_GetProductDetailsViaEnquiryId");
                crmMainDB.AddInParameter(dbCommand, "@intEnquiryId", DbType.Int32, EnquiryId);
                using (DbConnection connection = crmMainDB.CreateConnection())
                {
                    da.SelectCommand = dbCommand;
                    da.SelectCommand.Connection = connection;
                    // Fill opens and closes the connection on its own, and each result set of the
                    // procedure becomes a table in result, named Table, Table1 and so on.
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

        /// <summary>
        /// Looks up VAT type and amount for an item, brand and size combination. Errors are
        /// rethrown.
        /// </summary>
        private static DataSet GetVATDetails(int ItemMasterId, int BrandId, int SizeId)
        {


            DataSet result = new DataSet();
            try
            {
                
                Database crmMainDB = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = crmMainDB.GetDataAdapter();
                DbCommand dbCommand;
                dbCommand = crmMainDB.GetStoredProcCommand("CRM_Proc_GetVatTaxTypeAndVatAmount");
                crmMainDB.AddInParameter(dbCommand, "@MasterItemId",DbType.Int32,ItemMasterId);
                crmMainDB.AddInParameter(dbCommand, "@BrandId", DbType.Int32,BrandId);
                crmMainDB.AddInParameter(dbCommand,"@SizeId", DbType.Int32,SizeId);
                using (DbConnection connection = crmMainDB.CreateConnection())
                {
                    da.SelectCommand = dbCommand;
                    da.SelectCommand.Connection = connection;
                    // Same pattern as the quotation read: the three ids go in as Int32 parameters
                    // and the adapter manages the connection's open and close.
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
