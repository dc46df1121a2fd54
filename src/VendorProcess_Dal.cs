/*
 * Reads and writes vendor process records through stored procedures called via the inherited
 * execute and executeDataTable helpers. DB_operation_InsertUpdate serializes the cost-factor, unit
 * and formula arrays to XML and sends them with the entity's fields as one positional argument
 * list, then reads back the process id. getProcess, getComponentCostFactors and getUnits each call
 * getData with a different section string, so one procedure serves all three views.
 */
using CRM.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CRM.Common;

namespace CRM.Dal
{
    public class VendorProcess_Dal : global::Common.Data.BaseDataAccess
    {

        private const string SP_GET_PROCESS_ITEMS = "usp_getBOMProcessItems";

        private const string SP_INSERT_UPDATE_VENDOR_PROCESS = "usp_InsertUpdateVendorProcesses";
        private const string SP_CHECK_EXISTANCE = "usp_checkVendorProcessExist";
        private const string SP_GET_DETAILS = "usp_getVendorProcessDetails";

        public Dictionary<int, string> getProcessItems(int intProcessId)
        {
            // Unlike the usage-unit lookups, the key comes from column 1 and the name from column
            // 2; a duplicate key makes Dictionary.Add throw.
            IDataReader sdr = execute(SP_GET_PROCESS_ITEMS, new object[] { intProcessId });
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (sdr.Read())
            {
                dict.Add(Convert.ToInt32(sdr.GetValue(1)), sdr.GetValue(2).ToString());
            }
            return dict;
        }

       

        public int DB_operation_InsertUpdate(String operation, VendorProcess_Ent obj_ent, VendorProcess_CFComponents[] objCF, VendorProcess_Unit[] objUnit, VendorProcess_Formula[] vendorformula)
        {
            int intVendorProcessId = 0;
            try
            {
                String xmlCF = CommonMethod.GetXML(objCF, objCF.GetType());
                String xmlUnit = CommonMethod.GetXML(objUnit, objUnit.GetType());
                String xmlVendorFormula = CommonMethod.GetXML(vendorformula, vendorformula.GetType());
                // Arguments are positional: the three XML documents, then the operation string,
                // then the entity fields in this exact order, so reordering them changes which
                // value each slot receives.
                IDataReader sdr = execute(SP_INSERT_UPDATE_VENDOR_PROCESS, new object[] {  xmlCF, xmlUnit, xmlVendorFormula,
                    operation, obj_ent.intVendorProcessId, obj_ent.intProcessId, obj_ent.intLedgerId, obj_ent.intItem_Master_Id
                , obj_ent.intSizeID,  obj_ent.intCompany_Id,obj_ent.vcrAdd_Opr, obj_ent.dtAdd_Date, obj_ent.vcrEdit_Opr , obj_ent.dtEdit_Date});
                sdr.Read();
                // The first column of the first row is taken as the saved vendor process id.
                intVendorProcessId = Convert.ToInt32(sdr.GetValue(0));
            }
            catch
            {
                // Rethrows unchanged, so serialization, database and conversion errors all reach
                // the caller with their original stack trace.
                throw;
            }
            return intVendorProcessId;
        }
        //**************************CHECK DUPLICATE EXISTANCE ***********
        public int checkProcess(VendorProcess_Ent obj_ent)
        {
            int intTrue = 0;
            IDataReader sdr = execute(SP_CHECK_EXISTANCE, new object[] { obj_ent.intProcessId, obj_ent.intLedgerId, obj_ent.intItem_Master_Id, obj_ent.intCompany_Id });
            // Returns 0 when the procedure yields no row, otherwise the first column's value as an
            // int.
            if (sdr.Read())
            {
                intTrue = Convert.ToInt32(sdr.GetValue(0));
            }
            return intTrue;
        }

        //*************************GET DATA FOR UPDATE VIEW *****************
        public DataTable getData(VendorProcess_Ent obj_Ent, string Data)
        {
            // The Data string selects which section of details the procedure returns; the methods
            // below pass "process", "cfcomponents" or "unit".
            return executeDataTable(SP_GET_DETAILS, new object[] { obj_Ent.intVendorProcessId, Data });
        }

        //*******************GET THE PROCESS DETAILS *********************
        public DataTable getProcess(VendorProcess_Ent obj_Ent)
        {
            return getData(obj_Ent, "process");
        }
        //*************GET THE COST FACTORS DETAILS ***********
        public DataTable getComponentCostFactors(VendorProcess_Ent obj_Ent)
        {
            return getData(obj_Ent, "cfcomponents");
        }
        //*************GET THE UNITS DETAILS ***********
        public DataTable getUnits(VendorProcess_Ent obj_Ent)
        {
            return getData(obj_Ent, "unit");
        }

        public DataTable getProcessItem1(int intProcessId)
        {
            // Calls the same procedure as getProcessItems, but every column comes back in a
            // DataTable instead of a two-column dictionary.
            return executeDataTable(SP_GET_PROCESS_ITEMS, new object[] { intProcessId });
        }

    }
}
