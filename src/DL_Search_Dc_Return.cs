/*
 * Searches DC returns by serializing the criteria object to XML and passing it as one XML
 * parameter to a stored procedure. Each row is mapped to a DCReturnSearch. Both methods are
 * public, and SearchRecord only passes its argument on to DBSearch. Any failure in building the
 * command, reading or converting gives null instead of a list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using System.Data;
using System.Data.Common;
using CRM.Common;
using Common.Data;

public class DL_Search_Dc_Return
{
    public static List<DCReturnSearch> SearchRecord(DC_Return_Search obj)
    {
        return DBSearch(obj);
    }

    public static List<DCReturnSearch> DBSearch(DC_Return_Search obj)
    {
        try
        {
            string xmlMiscArguments = CommonMethod.GetXML(obj, obj.GetType());
            Database CRM_DB = DatabaseFactory.CreateDatabase();
            DbCommand cmd = CRM_DB.GetStoredProcCommand("Proc_DC_Return");
            CRM_DB.AddInParameter(cmd, "@searchpromts", DbType.Xml, xmlMiscArguments);
            using (IDataReader idr = CRM_DB.ExecuteReader(cmd))
            {
                List<DCReturnSearch> objlist = new List<DCReturnSearch>();
                while (idr.Read())
                {
                    DCReturnSearch objDCReturnSearch = new DCReturnSearch();
                    objDCReturnSearch.DC_Return_Drec_Id = Convert.ToInt32(idr["intDC_Return_Drec_Id"]);
                    objDCReturnSearch.DC_Return_Code = Convert.ToString(idr["vcrDC_Return_Code"]);
                    objDCReturnSearch.Sale_Order_No = Convert.ToString(idr["vcrSale_Order_No"]);
                    objDCReturnSearch.LedgerName = Convert.ToString(idr["vcrLedgerName"]);
                    objDCReturnSearch.DCReturn_Date = Convert.ToDateTime(idr["DCReturn_Date"]);
                    objDCReturnSearch.RetQtyFourth = Convert.ToDouble(idr["numRetQtyFourth"]);
                    objDCReturnSearch.SizeName = Convert.ToString(idr["vcrSizeName"]);
                    // The Status column is stored in the member named value.
                    objDCReturnSearch.value = Convert.ToString(idr["Status"]);
                    objDCReturnSearch.FinalProductTotal = Convert.ToDouble(idr["numFinalProductTotal"]);
                    // If these columns are SQL bit columns, the reader yields a bool, so
                    // Convert.ToInt32 gives 1 for true and 0 for false.
                    objDCReturnSearch.bitOutWard = Convert.ToInt32(idr["bitOutWard"]);
                    objDCReturnSearch.bitReplace = Convert.ToInt32(idr["bitReplace"]);

                    
                    
                    objlist.Add(objDCReturnSearch);
                }
                return objlist;
            }
        }
        catch
        {
            // Callers must test for null. An empty list means the procedure ran and returned no
            // rows.
            return null;
        }

    }
}
