namespace CRM.Dal
{
    using System;
    using System.Linq;
    using CRM.Entity;
    using System.Data;
    using System.Data.SqlClient;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using CRM.Common;
    using System.Data.Common;
    using global::Common.Data;


    /// <summary>
    /// Quotation save, delete and lookup, using the shared procedure Proc_Crm_QtnOperations_ForSO.
    /// </summary>
    public class DLQuotation
    {
        /// <summary>
        /// Current User Id
        /// </summary>
        private static string _user;
        public static string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Inserts a new record to Quotation table.
        /// </summary>
        /// <param name="Quot">Quotation with QuotationMaster values</param>
        /// <param name="QProd">Quotation with QuotationProduct values</param>
        /// <param name="QTax">Quotation with QuotationTax values</param>
        /// <param name="retVal">return 0 on sucess or negative value on failure</param>
        /// <param name="affectedRecords">number of new records created in database</param>
        /// <param name="errorDescription">Error message text if retVal failed.</param>
        /// <returns>returns 0 on success or negative value on failure</returns>
        public static int AddRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", Quot, QProd, QTax, ref retVal, ref affectedRecords, ref errorDescription);
        }


        /// <summary>
        /// Inserts a new record to Quotation table.
        /// </summary>
        /// <param name="Quot">Quotation with QuotationMaster values</param>
        /// <param name="QProd">Quotation with QuotationProduct values</param>
        /// <param name="QTax">Quotation with QuotationTax values</param>
        /// <param name="retVal">return 0 on sucess or negative value on failure</param>
        /// <param name="affectedRecords">number of new records created in database</param>
        /// <param name="errorDescription">Error message text if retVal failed.</param>
        /// <returns>returns 0 on success or negative value on failure</returns>
        public static int AddRecordnew(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Identical to AddRecord: it also sends "I" with the same arguments.
            return DBOperations("I", Quot, QProd, QTax, ref retVal, ref affectedRecords, ref errorDescription);
        }
        /// <summary>
        /// This function deletes the selected Quotation record from Quotation table.
        /// </summary>
        /// <param name="Quot">Quotation with Quotation Master values</param>
        /// <param name="QProd">Quotation with Quotation Product values</param>
        /// <param name="QTax">Quotation with Quotation Tax values</param>
        /// <param name="retVal">return 0 on sucess or negative value on failure</param>
        /// <param name="affectedRecords">number of time records deleted in database</param>
        /// <param name="errorDescription">Error message text if retVal failed.</param>
        /// <returns>returns 0 on success or negative value on failure</returns>
        public static int DeleteRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("D", Quot, QProd, QTax, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// This function Modifies the selected Records from Quotation table.
        /// </summary>
        /// <param name="Quot">Quotation with Quotation Master values</param>
        /// <param name="QProd">Quotation with Quotation Product values</param>
        /// <param name="QTax">Quotation with Quotation Tax values</param>
        /// <param name="retVal">return 0 on sucess or negative value on failure</param>
        /// <param name="affectedRecords">number of time records modified  in database</param>
        /// <param name="errorDescription">Error message text if retVal failed.</param>
        /// <returns>returns 0 on success or negative value on failure</returns>
        public static int ModifyRecord(Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", Quot, QProd, QTax, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// This function Returns Quotation dataset 
        /// </summary>
        /// <returns>DataSet</returns>
        public static DataSet GetQuotation()
        {
            // Passes 0 as the enquiry id; what 0 selects is decided by the procedure.
            return GetQuotationDetails(0);
        }

        /// <summary>
        /// This function Returns Quotation dataset based om enquiry id
        /// </summary>
        /// <param name="EnquiryId">enquiry id</param>
        /// <returns>DataSet</returns>
        public static DataSet GetQuotation(int EnquiryId)
        {
            return GetQuotationDetails(EnquiryId);
        }

        /// <summary>
        /// This function Returns VAT details dataset
        /// </summary>
        /// <param name="ItemMasterid">item master id</param>
        /// <param name="BrandId">brand id</param>
        /// <param name="SizeId">size id</param>
        /// <returns>DataSet</returns>
        public static DataSet GetVat(int ItemMasterid,int BrandId,int SizeId)
        {
            return GetVATDetails(ItemMasterid, BrandId, SizeId);
        }
        /// <summary>
        /// This function performs CUD operations on database.
        /// </summary>
        /// <param name="operationType">operation type ("I" or "U"or "D")</param>
        /// <param name="Quot">Quotation with Quotation Master values</param>
        /// <param name="QProd">Quotation with Quotation Product values</param>
        /// <param name="QTax">Quotation with Quotation Tax values</param>
        /// <param name="retVal">return 0 on sucess or negative value on failure</param>
        /// <param name="affectedRecords">number of time records modified  in database</param>
        /// <param name="errorDescription">Error message text if retVal failed.</param>
        /// <returns>returns 0 on success or negative value on failure</returns>
        private static int DBOperations(string operationType, Quotation Quot, QuotationProduct[] QProd, Quatation_Tax[] QTax, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Returns the procedure's scalar on success; on failure it returns 0 with retVal -1
            // for SQL errors and -2 for anything else.
            errorDescription = "";
            // affectedRecords is cleared here and never set again, so it stays 0.
            affectedRecords = 0;
            retVal = 0;
            int returnval = 0;

            // Serialization runs outside the try, so a null argument throws to the caller rather
            // than giving retVal -2.
            string QuotMaster = CommonMethod.GetXML(Quot, Quot.GetType());
            string QProduct = CommonMethod.GetXML(QProd, QProd.GetType());
            string QTaxs = CommonMethod.GetXML(QTax, QTax.GetType());
            try
            {
                Database CRMDb = DatabaseFactory.CreateDatabase();
                using (DbConnection CRMConn = CRMDb.CreateConnection())
                {
                    DbCommand cmd;

                    // Insert, update and delete all go through this one procedure, which chooses
                    // the action from @QtnOprn.
                    cmd = CRMDb.GetStoredProcCommand("Proc_Crm_QtnOperations_ForSO");
                    cmd.Connection = CRMConn;
                    CRMConn.Open();
                    CRMDb.AddInParameter(cmd, "@xmlQtnMst", DbType.Xml, QuotMaster);
                    CRMDb.AddInParameter(cmd, "@xmlQtnProduct", DbType.Xml, QProduct);
                    CRMDb.AddInParameter(cmd, "@xmlQtnTax", DbType.Xml, QTaxs);
                    CRMDb.AddInParameter(cmd, "@QtnOprn", DbType.String, operationType);

                    // Convert.ToInt32 turns a null or DBNull result into 0, the same value
                    // returned on failure.
                    returnval = Convert.ToInt32(cmd.ExecuteScalar());
                    CRMConn.Close();

                }
                return returnval;
            }

            catch (SqlException)
            {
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
        /// <summary>
        /// Retrives Product details 
        /// </summary>
        /// <returns>A dataset containing Product details</returns>
        private static DataSet GetQuotationDetails(int EnquiryId)
        {
            DataSet ds = new DataSet();

            try
            {
                Quotation objQuotation = new Quotation();
                objQuotation.intQuotationId = EnquiryId;
                // This XML is built but not used; only the integer parameter is sent.
                string xmlEnquiryId = CommonMethod.GetXML(objQuotation, objQuotation.GetType());
                Database RMSadb = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = RMSadb.GetDataAdapter();
                DbCommand cmd = RMSadb.GetStoredProcCommand("Proc_Crm_GetProductDetailsViaEnquiryId");
                // The quotation id field of the object is filled from EnquiryId, but the procedure
                // receives it as @intEnquiryId.
                RMSadb.AddInParameter(cmd, "@intEnquiryId", DbType.Int32, EnquiryId);
     
                using (DbConnection conn = RMSadb.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = conn;
                    da.Fill(ds);
                }


                return ds;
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
        /// Looks up the VAT tax type and amount for one item, brand and size combination.
        /// </summary>
        private static DataSet GetVATDetails(int ItemMasterId,int BrandId,int SizeId)
        {
            DataSet ds = new DataSet();

            try
            {
                Database RMSadb = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = RMSadb.GetDataAdapter();
                DbCommand cmd = RMSadb.GetStoredProcCommand("CRM_Proc_GetVatTaxTypeAndVatAmount");
                RMSadb.AddInParameter(cmd, "@MasterItemId", DbType.Int32, ItemMasterId);
                RMSadb.AddInParameter(cmd, "@BrandId", DbType.Int32, BrandId);
                RMSadb.AddInParameter(cmd, "@SizeId", DbType.Int32, SizeId);
                using (DbConnection conn = RMSadb.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = conn;
                    da.Fill(ds);
                }


                return ds;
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
