/*
 * Saves enquiry rates and purchase quotations by serializing entity arrays to XML and sending
 * them, with a one-letter operation code, to one of two stored procedures. The public Add, Modify
 * and Delete methods only pick the code "I", "U" or "D" and forward every argument to a shared
 * worker. That worker resets the three ref outputs, serializes the arrays, runs the procedure on a
 * fresh connection and records the row count. Failures in the database step are not thrown: the
 * worker turns them into retVal -1 for SQL errors or -2 for anything else, with a fixed message in
 * errorDescription.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CRM.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Common;

namespace CRM.Dal
{
    public class DLEnquiryRate
    {
        /// <summary>
        /// This field is static, so one value is shared by all callers in the process, across
        /// threads.
        /// </summary>
        private static string _user;
        public static string User
        {
            get { return DLEnquiryRate._user; }
            set { DLEnquiryRate._user = value; }
        }

        /// <summary>
        /// Insert path: forwards everything to DBOperations with operation code "I". The outcome
        /// comes back only through the three ref arguments.
        /// </summary>
        public static void AddRecord(EnquiryRateMaster RM, EnquiryRateProduct[] RP, EnquiryRateVendor[] RV, EnquiryRateNewVendor[] NV, NewClientEntity[] En, DestinationEntity[] Dx, EnquiryRatePersonsEntity[] Px, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("I", CONSTANTVALUE.Decider, RM, RP, RV, NV, En, Dx, Px, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Same path with code "D". The procedure still receives the full set of XML documents, so
        /// every array must be non-null even for a delete.
        /// </summary>
        public static void DeleteRecord(EnquiryRateMaster RM, EnquiryRateProduct[] RP, EnquiryRateVendor[] RV, EnquiryRateNewVendor[] NV, NewClientEntity[] En, DestinationEntity[] Dx, EnquiryRatePersonsEntity[] Px, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("D", CONSTANTVALUE.Decider, RM, RP, RV, NV, En, Dx, Px, ref retVal, ref affectedRecords, ref errorDescription);
        }



        public static void ModifyRecord(EnquiryRateMaster RM, EnquiryRateProduct[] RP, EnquiryRateVendor[] RV, EnquiryRateNewVendor[] NV, NewClientEntity[] En, DestinationEntity[] Dx, EnquiryRatePersonsEntity[] Px, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations("U", CONSTANTVALUE.Decider, RM, RP, RV, NV, En, Dx, Px, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Worker for the enquiry rate procedure. retVal stays 0 on success, and affectedRecords
        /// then holds the count from ExecuteNonQuery.
        /// </summary>
        private static void DBOperations(string operationType, string Decider1, EnquiryRateMaster RM, EnquiryRateProduct[] RP, EnquiryRateVendor[] RV, EnquiryRateNewVendor[] NV, NewClientEntity[] En, DestinationEntity[] Dx, EnquiryRatePersonsEntity[] Px, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // The outputs are reset first so that values from a previous call never carry into
            // this result.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            // Serialization happens before the try, so a null array (GetType called on null) or a
            // serializer exception propagates to the caller instead of setting retVal.
            string xmlPersons = CommonMethod.GetXML(Px, Px.GetType());
            string xmlDestinations = CommonMethod.GetXML(Dx, Dx.GetType());
            string xmlNewClients = CommonMethod.GetXML(En, En.GetType());
            string xmlRateMaster = CommonMethod.GetXML(RM, RM.GetType());
            string xmlRateProducts = CommonMethod.GetXML(RP, RP.GetType());
            string xmlRateVendors = CommonMethod.GetXML(RV, RV.GetType());
            string xmlNewVendors = CommonMethod.GetXML(NV, NV.GetType());
            try
            {
                Database database = DatabaseFactory.CreateDatabase();

                // The using block disposes the connection even when ExecuteNonQuery throws. The
                // explicit Close below is reached only on success.
                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("sp_Trn_Purchase_EnquiryRateMaster_Operation_test");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    // Parameter names must match the procedure's. All seven XML documents are sent
                    // on every call, whatever the operation.
                    database.AddInParameter(StoreProcedure, "@newDestination", DbType.Xml, xmlDestinations);
                    database.AddInParameter(StoreProcedure, "@NewClientxml", DbType.Xml, xmlNewClients);
                    database.AddInParameter(StoreProcedure, "@PersonDetails", DbType.Xml, xmlPersons);
                    database.AddInParameter(StoreProcedure, "@EnquiryRateMaster", DbType.Xml, xmlRateMaster);
                    database.AddInParameter(StoreProcedure, "@EnquiryRateProduct", DbType.Xml, xmlRateProducts);
                    database.AddInParameter(StoreProcedure, "@EnquiryRateVendor", DbType.Xml, xmlRateVendors);
                    database.AddInParameter(StoreProcedure, "@EnquiryRateNewVendor", DbType.Xml, xmlNewVendors);
                    // @EOprn carries the "I", "U" or "D" code chosen by the public wrapper.
                    database.AddInParameter(StoreProcedure, "@EOprn", DbType.String, operationType);

                    // This is the row count the server reports. A procedure that suppresses counts
                    // yields -1 even on success, so success is signalled by retVal staying 0, not
                    // by this value.
                    affectedRecords = StoreProcedure.ExecuteNonQuery();
                    connection.Close();
                }

            }
            catch (SqlException e)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                // Any other failure ends here with code -2, including a configuration failure in
                // CreateDatabase.
                errorDescription = "System error occur contact admin";
                retVal = -2;

            }
        }



        #region Booking Payment

        /// <summary>
        /// Quotation variant: it takes no master or product arrays. The quotation, accounting year,
        /// location and company are plain integers bound as Int32 parameters.
        /// </summary>
        public static void AddRecordQtn(EnquiryRateVendor[] RV, NewClientEntity[] En, EnquiryRatePersonsEntity[] Px, DestinationEntity[] Dx, int intQuotationId, int intCompany_Accounting_Year_ID, int intLocation_Id, int intCompany_Id, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperationQtn("I", RV, En, Px, Dx, intQuotationId, intCompany_Accounting_Year_ID, intLocation_Id, intCompany_Id, ref retVal, ref affectedRecords, ref errorDescription);
        }


        public static void ModifyRecordQtn(EnquiryRateVendor[] RV, NewClientEntity[] En, EnquiryRatePersonsEntity[] Px, DestinationEntity[] Dx, int intQuotationId, int intCompany_Accounting_Year_ID, int intLocation_Id, int intCompany_Id, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperationQtn("U", RV, En, Px, Dx, intQuotationId, intCompany_Accounting_Year_ID, intLocation_Id, intCompany_Id, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Delete still serializes all four arrays, so none of them may be null.
        /// </summary>
        public static void DeleteRecordQtn(EnquiryRateVendor[] RV, NewClientEntity[] En, EnquiryRatePersonsEntity[] Px, DestinationEntity[] Dx, int intQuotationId, int intCompany_Accounting_Year_ID, int intLocation_Id, int intCompany_Id, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperationQtn("D", RV, En, Px, Dx, intQuotationId, intCompany_Accounting_Year_ID, intLocation_Id, intCompany_Id, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void DBOperationQtn(string operationType, EnquiryRateVendor[] RV, NewClientEntity[] En, EnquiryRatePersonsEntity[] Px, DestinationEntity[] Dx, int intQuotationId, int intCompany_Accounting_Year_ID, int intLocation_Id, int intCompany_Id, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            // This is still outside the try, so a null array throws NullReferenceException to the
            // caller.
            string xmlPersons = CommonMethod.GetXML(Px, Px.GetType());
            string xmlDestinations = CommonMethod.GetXML(Dx, Dx.GetType());
            string xmlNewClients = CommonMethod.GetXML(En, En.GetType());
            string xmlRateVendors = CommonMethod.GetXML(RV, RV.GetType());

            try
            {
                Database database = DatabaseFactory.CreateDatabase();


                using (DbConnection connection = database.CreateConnection())
                {
                    DbCommand StoreProcedure = database.GetStoredProcCommand("sp_Trn_Purchase_Quotation_Operation");
                    StoreProcedure.Connection = connection;
                    connection.Open();
                    database.AddInParameter(StoreProcedure, "@newDestination", DbType.Xml, xmlDestinations);
                    database.AddInParameter(StoreProcedure, "@NewClientxml", DbType.Xml, xmlNewClients);
                    database.AddInParameter(StoreProcedure, "@PersonDetails", DbType.Xml, xmlPersons);
                    database.AddInParameter(StoreProcedure, "@EnquiryRateVendor", DbType.Xml, xmlRateVendors);
                    // The scalar context values are bound as given, so a value of 0 is sent as 0,
                    // not as NULL.
                    database.AddInParameter(StoreProcedure, "@intQuotationId", DbType.Int32, intQuotationId);
                    database.AddInParameter(StoreProcedure, "@intCompany_Accounting_Year_ID", DbType.Int32, intCompany_Accounting_Year_ID);
                    database.AddInParameter(StoreProcedure, "@intLocation_Id", DbType.Int32, intLocation_Id);
                    database.AddInParameter(StoreProcedure, "@intCompany_Id", DbType.Int32, intCompany_Id);
                    database.AddInParameter(StoreProcedure, "@EOprn", DbType.String, operationType);

                    affectedRecords = StoreProcedure.ExecuteNonQuery();
                    connection.Close();
                }

            }
            catch (SqlException e)
            {
                // The failure codes mirror DBOperations: -1 for SQL errors and -2 for anything
                // else.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;

            }
        }
        #endregion
    }
}
