/*
 * Provides batch-process data access on top of the BaseDataAccess helpers. It saves a batch with
 * its item lines, fetches the next batch code, and reads batch headers and item views. Each method
 * packs its arguments into a positional object array and passes it, with a stored-procedure name,
 * to executeDataSet, execute or executeDataTable. Item arrays are first serialized to one XML
 * string.
 */
using System;
using Common.Data;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class ProductionBatch_Dal:BaseDataAccess
    {
        #region Constants

        private const string SP_INSERT_UPDATE_BATCH_PROCESS = "usp_InsertUpdateDeleteBatch";
        private const string SP_GET_UNIQUE_CODE = "usp_getvcrCode_for_Batch";
        private const string SP_GET_BATCH_DETAILS = "usp_getBatchProcessDetails";
        #endregion

        public int DB_operation_InsertUpdate(string operation, BatchProcess bps, BatchProcessItemDrec[] bpsDrec)
        {
            int id = 0;
            try
            {

                string Xml_data = CommonMethod.GetXML(bpsDrec, bpsDrec.GetType());

                // Values carry no names, so this order must stay in step with the procedure's
                // parameter list. The XML item lines and the operation code come first.
                object[] cmdParams = { Xml_data, operation, bps.intBatchProcessID, bps.vcrBatchProcessID, bps.vcrProcessBatchName, bps.intBOMID,
                    bps.intProdManufacured, bps.vcrProdManufacured,bps.numQuantity, bps.intCostCenterID, bps.vcrCostCenterName, bps.vcrPriority, 
                    bps.dtStartDate, bps.dtEndDate,bps.intAddUser, bps.intEditUser,bps.intCompanyID, bps.intLocationID,bps.intCompanyAccountingYearID};

                DataSet ds = executeDataSet(SP_INSERT_UPDATE_BATCH_PROCESS, cmdParams);
                // The id returned is read from column "value" of the first row of the first table.
                // An empty result throws, and the catch passes that exception on unchanged.
                id = Convert.ToInt32(ds.Tables[0].Rows[0]["value"]);
            }
            catch
            {
                throw;
            }
            return id;
        }

        public string get_UniqueCode(int intCompanyID, int intLocation_Id)
        {

            string uniqueCode = "";
            object[] cmdParams = { intCompanyID, intLocation_Id };

            IDataReader Dr = execute(SP_GET_UNIQUE_CODE, cmdParams);
            Dr.Read();
            // Only the first column of the first row is used, and Convert.ToString maps a DBNull
            // to an empty string.
            uniqueCode = Convert.ToString((Dr.GetValue(0)));

            return uniqueCode;

        }
        public DataTable getBatch(BatchProcess bps)
        {
            object[] cmdParams = { bps.intBatchProcessID, bps.intCompanyID, bps.intCompanyAccountingYearID, bps.intLocationID };
            return executeDataTable(SP_GET_BATCH_DETAILS, cmdParams);
        }

        public DataTable getBatchItem(BatchProcessItemDrec[] bpsDrec)
        {
            string Xml_data = CommonMethod.GetXML(bpsDrec, bpsDrec.GetType());

            object[] cmdParams = {Xml_data};
            return executeDataTable("Proc_DisplayView_BatchEntry", cmdParams);
        }

    }
}
