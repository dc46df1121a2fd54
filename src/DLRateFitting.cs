/*
 * Writes rate fittings and reads quotation and VAT data through Enterprise Library
 * stored-procedure calls. The four public write methods differ only in the operation code they
 * pass to DBOperations. DBOperations serializes the master record and its product, tax and expense
 * arrays to XML, sends all four plus the code in one procedure call, and returns the scalar that
 * call yields. Write failures come back through the ref arguments rather than as exceptions, while
 * the two read paths fill a new DataSet and let exceptions reach the caller. Each call creates its
 * own Database and connection, so the static User value is the only state shared between calls.
 */
using System;
using CRM.Entity;
using System.Data;
using System.Data.Common;
using CRM.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace CRM.Dal
{
    public class DLRateFitting
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the application domain rather than
        /// held per request or per thread.
        /// </summary>
        static string user;
        public static string User
        {
            get { return user; }
            set { user = value; }
        }

        public static int AddRecord(RateMaster RM, RateProduct[] RP, RateFitting_Tax[] rft,
            RateFitting_Expenses[] rfe, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I",RM,RP,rft,rfe,ref retVal,ref affectedRecords,ref errorDescription);
        }

        public static int DeleteRecord(RateMaster RM, RateProduct[] RP, RateFitting_Tax[] rft,
            RateFitting_Expenses[] rfe, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("D", RM, RP, rft, rfe, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int ModifyRecord(RateMaster RM, RateProduct[] RP, RateFitting_Tax[] rft,
            RateFitting_Expenses[] rfe, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", RM, RP, rft, rfe, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int UpdateRecord(RateMaster RM, RateProduct[] RP, RateFitting_Tax[] rft,
            RateFitting_Expenses[] rfe, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // Sends "RP", not "U", so this is a different operation from ModifyRecord despite the
            // similar name.
            return DBOperations("RP", RM, RP, rft, rfe, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static DataSet GetQuotation()
        {
            // Passes 0 as the quotation id, which is the only difference from the overload below.
            return GetQuotationDetails(0);
        }


        public static DataSet GetQuotation(int QuotationId)
        {
            return GetQuotationDetails(QuotationId);
        }
        public static DataSet GetVat(int ItemMasterid, int BrandId, int SizeId)
        {
            return GetVATDetails(ItemMasterid, BrandId, SizeId);
        }


        #region Private Methods

        /// <summary>
        /// Returns the procedure's scalar result, or 0 when an exception is caught. retVal tells
        /// the cases apart: 0 after success, -1 for a SqlException and -2 for anything else, with
        /// errorDescription holding a fixed message in both failure cases.
        /// </summary>
        private static int DBOperations(string operationType, RateMaster RM, RateProduct[] RP,
            RateFitting_Tax[] rft, RateFitting_Expenses[] rfe, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The ref outputs are reset first so values left from an earlier call cannot carry
            // over into this result.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            int masterId;

            // Serialization runs before the try block, so a null RM, RP, rft or rfe throws
            // NullReferenceException from GetType straight to the caller instead of setting
            // retVal.
            string xmlRateMst = CommonMethod.GetXML(RM, RM.GetType());
            string xmlRateProduct = CommonMethod.GetXML(RP, RP.GetType());
            string xmlRateTax = CommonMethod.GetXML(rft, rft.GetType());
            string xmlRateExpenses = CommonMethod.GetXML(rfe, rfe.GetType());


            try
            {
                Database database = DatabaseFactory.CreateDatabase();

                //create a connection object

                using (DbConnection con = database.CreateConnection())
                {
                    


                    DbCommand cmd = database.GetStoredProcCommand("sp_Trn_Purchase_RateMaster_Operation_New_bk_New2");

                    cmd.Connection = con;

                    //open the connection

                    con.Open();

                    database.AddInParameter(cmd, "@xmlRateMst", DbType.Xml, xmlRateMst);
                    database.AddInParameter(cmd, "@xmlRateProduct", DbType.Xml, xmlRateProduct);
                    database.AddInParameter(cmd, "@xmlRateTax", DbType.Xml, xmlRateTax);
                    database.AddInParameter(cmd, "@xmlRateExpenses", DbType.Xml, xmlRateExpenses);
                    database.AddInParameter(cmd, "@RateOprn", DbType.String, operationType);

                    // ExecuteScalar reads the first column of the first row. Convert.ToInt32 turns
                    // a null (no rows) into 0, while a DBNull value throws InvalidCastException
                    // and lands in the general catch with retVal -2.
                    masterId = Convert.ToInt32(cmd.ExecuteScalar());

                    //close the connection

                    con.Close();

                    return masterId;
                }

            }

            catch (SqlException exc)
            {
                // The exception detail is not kept, so callers see only this text and retVal -1.
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception exc)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;
            }

        }
        /// <summary>
        /// Any error is rethrown to the caller, so an empty DataSet always means no data.
        /// </summary>
        private static DataSet GetQuotationDetails(int QuotationId)
        {
            DataSet ds = new DataSet();

            try
            {
                RateMaster RM = new RateMaster();
                RM.intQuotationID = QuotationId;

                string xmlRateMst = CommonMethod.GetXML(RM, RM.GetType());

                Database database = DatabaseFactory.CreateDatabase();

                DbDataAdapter da = database.GetDataAdapter();

                DbCommand cmd = database.GetStoredProcCommand("sp_Trn_Purchase_RateMaster_ProductDetails");

                // The quotation id goes to the procedure as its single Int32 parameter.
                database.AddInParameter(cmd, "@intQuotationId", DbType.Int32, QuotationId);

                using (DbConnection con = database.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = con;
                    // Fill opens the closed connection itself and closes it again afterwards, so
                    // no explicit Open is needed here, and the using block then disposes it.
                    da.Fill(ds);
                }
                return ds;
            }


            catch (SqlException exc)
            {

                throw;
            }
            catch (Exception exc)
            {

                throw;
            }



        }
        /// <summary>
        /// This follows the GetQuotationDetails pattern: an error is rethrown to the caller.
        /// </summary>
        private static DataSet GetVATDetails(int ItemMasterId, int BrandId, int SizeId)
        {
            DataSet ds = new DataSet();

            try
            {

                Database database = DatabaseFactory.CreateDatabase();

                DbDataAdapter da = database.GetDataAdapter();

                DbCommand cmd = database.GetStoredProcCommand("Trn_Purchase_RateMaster_GetTaxDetails");

                // The three ids are sent as Int32 parameters in item, brand, size order.
                database.AddInParameter(cmd, "@MasterItemId", DbType.Int32, ItemMasterId);
                database.AddInParameter(cmd, "@BrandId", DbType.Int32, BrandId);
                database.AddInParameter(cmd, "@SizeId", DbType.Int32, SizeId);

                using (DbConnection con = database.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = con;
                    da.Fill(ds);
                }
                return ds;
            }


            catch (SqlException exc)
            {

                throw;
            }
            catch (Exception exc)
            {

                throw;
            }



        }


        #endregion
    }
}
