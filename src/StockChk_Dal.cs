/*
 * Fetches production stock quantities by passing fifteen filter values from StockChk_Ent to
 * executeDataSet, inherited from BaseDataAccess, for the usp_prodctionCheck procedure.
 */
using System.Data;
using System.Data.Common;
using CRM.Entity;
using Common.Data;

namespace CRM.Dal
{
    public class StockChk_Dal : BaseDataAccess
    {
        private const string SP_GET_QUANTITY = "usp_prodctionCheck";

        public DataSet getQuantity(StockChk_Ent objStockChk_Ent)
        {
            try
            {
                // The array carries values only, with no parameter names, so indexes 0 to 14 must
                // keep the same order when a filter is added or moved, and the size must grow with
                // them.
                object[] objParam = new object[15];
                objParam[0] = objStockChk_Ent.intCompany_Id;
                objParam[1] = objStockChk_Ent.intItem_Master_Id;
                objParam[2] = objStockChk_Ent.intSizeID;
                objParam[3] = objStockChk_Ent.intCostCentreId;
                objParam[4] = objStockChk_Ent.intCompany_Accounting_Year_ID;
                objParam[5] = objStockChk_Ent.fromDate;
                objParam[6] = objStockChk_Ent.toDate;
                objParam[7] = objStockChk_Ent.intintermidiateProduct;
                objParam[8] = objStockChk_Ent.intSold;
                objParam[9] = objStockChk_Ent.intPurchase;
                objParam[10] = objStockChk_Ent.intMaterial;
                objParam[11] = objStockChk_Ent.intTesterItem;
                objParam[12] = objStockChk_Ent.intTradingAndNonTrading;
                objParam[13] = objStockChk_Ent.intPackaging;
                objParam[14] = objStockChk_Ent.intLocation_Id;

                return executeDataSet(SP_GET_QUANTITY, objParam);
            }
            catch
            {
                // Rethrows unchanged, so callers see any failure from executeDataSet as it was
                // raised.
                throw;
            }



        }
    }
}
