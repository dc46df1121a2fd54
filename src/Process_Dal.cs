/*
 * Reads and writes production process data through stored procedures whose names are kept in
 * constants, using the execute and executeDataTable helpers inherited from BaseDataAccess.
 * Arguments are packed into object arrays by position, and reader results are taken from fixed
 * column indexes. Most getX methods call usp_getProcessDetails and differ only in the section
 * keyword passed as its third value; getUnitsnew works the same way through Pro_GetProcessUnits,
 * with an extra cost factor id. Inserts and updates send the cost factors, unit conditions and
 * formulas as XML strings alongside the flat process fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Common.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class Process_Dal : BaseDataAccess
    {
        #region declaration
        private const string SP_GET_UNIQUE_CODE = "usp_getvcrCode_for_Process";
        private const string SP_INSERT_UPDATE_DELETE = "usp_InsertUpdateProcess";
        private const string SP_GET_DETAILS = "usp_getProcessDetails";
        private const string SP_INSERT_PROCESS_TYPE = "proc_insert_processtype_utility";
        private const string SP_CHECK_PROCESS_TYPE = "check_process_type";
        private const string SP_GETIDENTITY = "SP_GETIDENTITY";
        private const string SP_GET_UNITDETAILS = "Pro_GetProcessUnits"; 
        #endregion

        /// <summary>
        /// Reads column 0 of the first row only; Convert.ToString turns a DBNull there into an
        /// empty string.
        /// </summary>
        public string get_UniqueCode(int intCompanyID)
        {
            string vcrCompanyPrefix = "";
            object[] obj = new object[1];
            obj[0] = intCompanyID;
            IDataReader dtrcode = execute(SP_GET_UNIQUE_CODE, obj);
            dtrcode.Read();
            vcrCompanyPrefix = Convert.ToString(dtrcode.GetValue(0));
            return vcrCompanyPrefix;
        }

        /// <summary>
        /// Returns the int in column 0 of the first result row; the operation string selects what
        /// the procedure does, and intRevisedProcess and the two formula XML strings fill the last
        /// three slots.
        /// </summary>
        public int DB_operation_InsertUpdate(string operation, ProductionProcess_Ent obj_ent, ProcessCostFactors[] PCF, ProcessUnitCondition[] objUnit, Process_Formula[] pf, int intRevisedProcess, Final_Formula FF)
        {
            int InsertedValue = 0;
            try
            {
                string pcf = CommonMethod.GetXML(PCF, PCF.GetType());
                string unit = CommonMethod.GetXML(objUnit, objUnit.GetType());
                string prformula = CommonMethod.GetXML(pf, pf.GetType());
                string finalformula = CommonMethod.GetXML(FF, FF.GetType());
                // The array carries no parameter names, so index order is the only thing tying
                // each value to its procedure parameter; adding a field means shifting every later
                // index and resizing the array.
                object[] obj = new object[21];
                obj[0] = pcf;
                obj[1] = unit;
                obj[2] = operation;
                obj[3] = obj_ent.intProcessId;
                obj[4] = obj_ent.vcrProcess;
                obj[5] = obj_ent.intProcessType;
                obj[6] = obj_ent.vcrDescription;
                obj[7] = obj_ent.vcrDocUpload;
                obj[8] = obj_ent.intMinDaysRequired;
                obj[9] = obj_ent.intMaxDaysRequired;
                obj[10] = obj_ent.intCompany_Id;
                obj[11] = obj_ent.vcrAdd_Opr;
                obj[12] = obj_ent.dtAdd_Date;
                obj[13] = obj_ent.vcrEdit_Opr;
                obj[14] = obj_ent.dtEdit_Date;
                obj[15] = obj_ent.intCategoryId;
                obj[16] = obj_ent.vcrProcessName;
                obj[17] = obj_ent.dtFollowDate;
                obj[18] = intRevisedProcess;
                obj[19] = prformula;
                obj[20] = finalformula;

                IDataReader dtrprocess = execute(SP_INSERT_UPDATE_DELETE, obj);
                dtrprocess.Read();
                InsertedValue = Convert.ToInt32(dtrprocess.GetValue(0));
            }
            catch
            {
                throw;
            }
            return InsertedValue;
        }

        /// <summary>
        /// Data is the section keyword, for example process or costfactors as passed by the
        /// wrappers below; the company and process ids come from obj_Ent.
        /// </summary>
        public  DataTable getProcessData(ProductionProcess_Ent obj_Ent, string Data)
        {
            object[] obj = new object[3];
            obj[0] = obj_Ent.intCompany_Id;
            obj[1] = obj_Ent.intProcessId;
            obj[2] = Data;
            return executeDataTable(SP_GET_DETAILS, obj);
        }

        public DataTable getProcess(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "process");
        }
        public DataTable getCostFactors(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "costfactors");
        }
        public DataTable getUnits(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "unit");
        }
        public DataTable getformula(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "formula");
        }

        public DataTable getFinalformula(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "Finalformula");
        }
        public DataTable getfactor(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "Factor");
        }
        public DataTable getfinale(ProductionProcess_Ent obj_Ent)
        {
            return getProcessData(obj_Ent, "Finale");
        }
        /// <summary>
        /// Calls the same details procedure with process id 0 and an empty keyword, then builds an
        /// id-to-name map from columns 0 and 2 of each row.
        /// </summary>
        public Dictionary<int, string> getProcesses(int intCompany_Id)
        {
            string Data = "";
            object[] obj = new object[3];
            obj[0] = intCompany_Id;
            obj[1] = 0;
            obj[2] = Data;
            IDataReader dtrprocess = execute(SP_GET_DETAILS, obj);
            Dictionary<int, string> dps = new Dictionary<int, string>();
            while (dtrprocess.Read())
            {
                // Dictionary.Add throws ArgumentException if two rows share an id, and
                // Convert.ToInt32 throws on a DBNull id; a DBNull name becomes an empty string.
                dps.Add(Convert.ToInt32(dtrprocess.GetValue(0)), dtrprocess.GetValue(2).ToString());
            }
            return dps;
        }
        public int insertprocesstype(string process)
        {
            int status = 0;
            try
            {
                object[] obj = new object[1];
                obj[0] = process;
                IDataReader dtrprocess = execute(SP_INSERT_PROCESS_TYPE, obj);
                dtrprocess.Read();
                // status is whatever int the procedure puts in column 0 of its first row.
                status = Convert.ToInt32(dtrprocess.GetValue(0));
            }
            catch
            {
                throw;
            }
            return status;
        }
        public DataTable checkprocesstype(string process)
        {
            object[] obj = new object[1];
            obj[0] = process;
            return executeDataTable(SP_CHECK_PROCESS_TYPE, obj);
        }
        public DataTable GETIDENTITY()
        {
            return executeDataTable(SP_GETIDENTITY);
        } 
        /// <summary>
        /// Passes four values by position, with intCostFactorId in the third slot, to
        /// Pro_GetProcessUnits rather than to the details procedure.
        /// </summary>
        public DataTable GetUnit(ProductionProcess_Ent obj_Ent,string Data)
        {
            object[] obj = new object[4];
            obj[0] = obj_Ent.intCompany_Id;
            obj[1] = obj_Ent.intProcessId;
            obj[2] = obj_Ent.intCostFactorId;
            obj[3] = Data;
            return executeDataTable(SP_GET_UNITDETAILS, obj);
        }
        public DataTable getUnitsnew(ProductionProcess_Ent obj_Ent)
        {
            return GetUnit(obj_Ent, "unit");
        }

    }
}
