/*
 * Loads id-to-name lookups for usage units and processes from stored procedures through the
 * inherited execute helper.
 */
using CRM.Entity;
using CRM.Common;
using System;
using System.Collections.Generic;
using System.Data;

namespace CRM.Dal
{
    public class UsageUnit_Dal : global::Common.Data.BaseDataAccess
    {
        public const string SP_USAGE_UNIT = "usp_getUsageUnitList";
        public const string SP_PROCESS = "usp_getBOM_process";


        public Dictionary<int, string> getUsageUnit(int intUnits_Id, int intCompany_Id)
        {
            // The unit id and company id are passed positionally in this order.
            IDataReader sdr = execute(SP_USAGE_UNIT, new object[] { intUnits_Id, intCompany_Id });
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (sdr.Read())
            {
                // Column 0 becomes the key and column 1 the name; a repeated id makes
                // Dictionary.Add throw ArgumentException, and a DBNull id makes Convert.ToInt32
                // throw.
                dict.Add(Convert.ToInt32(sdr.GetValue(0)), sdr.GetValue(1).ToString());
            }
            return dict;
        }

        public Dictionary<int, string> getprocess()
        {
            IDataReader sdr = execute(SP_PROCESS);
            Dictionary<int, string> dict = new Dictionary<int, string>();
            while (sdr.Read())
            {
                dict.Add(Convert.ToInt32(sdr.GetValue(0)), sdr.GetValue(1).ToString());
            }
            return dict;
            
        }
    }
}
