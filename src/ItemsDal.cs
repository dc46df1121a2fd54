/*
 * Fetches items that match a filter object by passing its fifteen fields, in a fixed order, to
 * usp_getItems through BaseDataAccess.executeDataSet, and returns the resulting DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Common.Data;

namespace CRM.Dal
{


    /// <summary> 
    /// CRM Solution Application
    /// Sql Data Access Object(Dao) to access the CRM database 
    /// using Sql Stored Procedures. Please make sure in the database the SP 
    /// has the same name. 
    /// </summary> 
    public class ItemsDal : BaseDataAccess
    {
        private const string SP_GET_ITEMS = "usp_getItems";
      
        public DataSet getDetails(CRM.Entity.getItem objGetItem)
        {
            try
            {
                List<CRM.Entity.Item_Master> itemList = new List<CRM.Entity.Item_Master>();

                // The array carries no names, so its order alone ties each value to a procedure
                // parameter. Inserting or moving a field shifts every value after it.
                object[] values = new object[15];
                values[0] = objGetItem.intCompany_Id;
                values[1] = objGetItem.intItem_Master_Id;
                values[2] = objGetItem.vcrItem_Name;
                values[3] = objGetItem.intBrandID;
                values[4] = objGetItem.intMain_Group_Id;
                values[5] = objGetItem.intSub_Group_Id;
                values[6] = objGetItem.intManufactured;
                values[7] = objGetItem.intSuspended;
                values[8] = objGetItem.intPurchase;
                values[9] = objGetItem.intMaterial;
                values[10] = objGetItem.intSold;
                values[11] = objGetItem.intintermidiateProduct;
                values[12] = objGetItem.intTradingAndNonTrading;
                values[13] = objGetItem.intPackaging;
                values[14] = objGetItem.intScrap;

                return executeDataSet(SP_GET_ITEMS, values);
            }
            catch
            {
                throw;
            }
        }    

       
    }
}
