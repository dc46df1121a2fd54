/*
 * Saves purchase orders by serializing the order and its related record arrays to XML and handing
 * them, with a one-letter operation code, to a stored procedure through the Enterprise Library
 * Database object. Two families share one shape: AddRecord and UpdateRecord drive the general
 * purchase-order procedure with four XML payloads, while the ForProdPO pair drives a production
 * variant with eight. Each private worker resets the three ref outputs, opens a connection to the
 * default configured database, sends the parameters by name and returns the procedure's scalar
 * result. Failures are not thrown; they become a message, a negative retVal and a return value of
 * 0.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class DLPurchaseOrder
    {
        public static string User { get; set; }

        /// <summary>
        /// Sends operation code "I"; UpdateRecord below differs only in sending "U".
        /// </summary>
        public static int AddRecord(PurchaseOrder po, PurchaseOrderDrec[] pod, PurchaseOrderExpenses_Tax[] poex, ItemParameterDetails[] para, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", po, pod, poex, para, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int UpdateRecord(PurchaseOrder po, PurchaseOrderDrec[] pod, PurchaseOrderExpenses_Tax[] poex, ItemParameterDetails[] para, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", po, pod, poex, para, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Callers tell success from failure by retVal, not by the return value. A 0 comes back
        /// both on any caught error and when the procedure returns no row. retVal is 0 on success,
        /// -1 for a SqlException and -2 for any other exception. affectedRecords is reset here but
        /// not set again.
        /// </summary>
        private static int DBOperations(string operationType, PurchaseOrder po, PurchaseOrderDrec[] pod, PurchaseOrderExpenses_Tax[] poex, ItemParameterDetails[] para, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int returnvalue;
            // Serialization runs before the try block. A null argument therefore makes GetType
            // throw a NullReferenceException that reaches the caller, instead of being turned into
            // retVal -2.
            string xmlOrder = CommonMethod.GetXML(po, po.GetType());
            string xmlOrderDrec = CommonMethod.GetXML(pod, pod.GetType());
            string xmlPEX = CommonMethod.GetXML(poex, poex.GetType());
            string xmlItemParameters = CommonMethod.GetXML(para, para.GetType());

            try
            {
                // CreateDatabase with no name picks the default database from the application
                // configuration.
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection dbconn = db.CreateConnection())
                {
                    DbCommand dbcomm = db.GetStoredProcCommand("proc_PurchaseOrder_Operations");
                    dbcomm.Connection = dbconn;
                    dbconn.Open();


                    db.AddInParameter(dbcomm, "@PurchaseOrder", DbType.Xml, xmlOrder);
                    db.AddInParameter(dbcomm, "@PurchaseOrderDrec", DbType.Xml, xmlOrderDrec);
                    db.AddInParameter(dbcomm, "@xmlPurchaseExpenses", DbType.Xml, xmlPEX);                   
                    db.AddInParameter(dbcomm, "@TaskOprns", DbType.String, operationType);
                    db.AddInParameter(dbcomm, "@ItemParameterDetails", DbType.String, xmlItemParameters);

                    // ExecuteScalar reads the first column of the first row. With no rows it
                    // returns null, and Convert.ToInt32(null) gives 0. A DBNull value throws
                    // instead and lands in the general catch, giving retVal -2. For example, a
                    // procedure that selects 57 makes this method return 57 with retVal 0.
                    returnvalue = Convert.ToInt32(dbcomm.ExecuteScalar());
                    dbconn.Close();
                    return returnvalue ;
                }
            }
            catch (System.Data.SqlClient.SqlException sqle)
            {
                // The exception detail is dropped here; only this fixed text and -1 reach the
                // caller.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception oe)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return 0;
            }
        }

        /// <summary>
        /// Production variant with operation code "I"; UpdateRecordForProdPO sends "U" with the
        /// same eight arrays.
        /// </summary>
        public static int AddRecordForProdPO(PurchaseOrder po, PurchaseOrderDrec[] pod, PurchaseOrderScrap[] podScrap, PurchaseOrderAccountNew[] poa, PurchaseOrderRawMaterial[] porm,PurchaseOrderPackagingMaterial [] Popm,Used_ScrapDetails_Main []UsedScrap,Used_ScrapDetails_Drec []UsedScrapdrec, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperationsForProdPO("I", po, pod,podScrap, poa, porm,Popm,UsedScrap,UsedScrapdrec, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static int UpdateRecordForProdPO(PurchaseOrder po, PurchaseOrderDrec[] pod,PurchaseOrderScrap[] podScrap, PurchaseOrderAccountNew[] poa, PurchaseOrderRawMaterial[] porm,PurchaseOrderPackagingMaterial [] Popm, Used_ScrapDetails_Main[] UsedScrap, Used_ScrapDetails_Drec[] UsedScrapdrec, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperationsForProdPO("U", po, pod,podScrap, poa, porm,Popm,UsedScrap,UsedScrapdrec, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// Keeps the same contract as DBOperations above: the same resets of the ref outputs, the
        /// same -1 and -2 error codes with a return of 0, and serialization outside the try. Each
        /// of the eight arrays must therefore be non-null.
        /// </summary>
        private static int DBOperationsForProdPO(string operationType, PurchaseOrder po, PurchaseOrderDrec[] pod, PurchaseOrderScrap[] podScrap, PurchaseOrderAccountNew[] poa, PurchaseOrderRawMaterial[] porm,PurchaseOrderPackagingMaterial []Popm,Used_ScrapDetails_Main [] UsedScrap,Used_ScrapDetails_Drec []UsedScrapdrec, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int returnvalue;
            string xmlOrder = CommonMethod.GetXML(po, po.GetType());
            string xmlOrderDrec = CommonMethod.GetXML(pod, pod.GetType());
            string xmlScrap = CommonMethod.GetXML(podScrap, podScrap.GetType());
            string xmlAccount = CommonMethod.GetXML(poa, poa.GetType());
            string xmlRawMaterial = CommonMethod.GetXML(porm, porm.GetType());
            string xmlPackagingMaterial = CommonMethod.GetXML(Popm, Popm.GetType()); 
            string xmlUsedScrap = CommonMethod.GetXML(UsedScrap, UsedScrap.GetType());
            string xmlUsedScrapDrec = CommonMethod.GetXML(UsedScrapdrec, UsedScrapdrec.GetType());
            try
            {
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection dbconn = db.CreateConnection())
                {
                    DbCommand dbcomm = db.GetStoredProcCommand("proc_PurchaseOrderForProduction_Operations");
                    dbcomm.Connection = dbconn;
                    dbconn.Open();
                    // Parameters are matched by name, so each string must equal the procedure's
                    // parameter name exactly as spelled, including @PurchseOrderRawMaterial and
                    // @PurchseOrderPackagingMaterial.
                    db.AddInParameter(dbcomm, "@PurchaseOrder", DbType.Xml, xmlOrder);
                    db.AddInParameter(dbcomm, "@PurchaseOrderDrec", DbType.Xml, xmlOrderDrec);                  
                    db.AddInParameter(dbcomm, "@PurchaseOrderScrap", DbType.Xml, xmlScrap);                
                    db.AddInParameter(dbcomm, "@PurchaseOrderAccount", DbType.Xml, xmlAccount);
                    db.AddInParameter(dbcomm, "@PurchseOrderRawMaterial", DbType.Xml, xmlRawMaterial);
                    db.AddInParameter(dbcomm, "@PurchseOrderPackagingMaterial", DbType.Xml, xmlPackagingMaterial);
                    db.AddInParameter(dbcomm, "@UsedScrap", DbType.Xml, xmlUsedScrap);
                    db.AddInParameter(dbcomm, "@UsedScrapdrec", DbType.Xml, xmlUsedScrapDrec);
                    db.AddInParameter(dbcomm, "@TaskOprns", DbType.String, operationType);
                    returnvalue = Convert.ToInt32(dbcomm.ExecuteScalar());
                    dbconn.Close();
                    return returnvalue;
                }
            }
            catch (System.Data.SqlClient.SqlException sqle)
            {
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception oe)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return 0;
            }
        }

    }
}
