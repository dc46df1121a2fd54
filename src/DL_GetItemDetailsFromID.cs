namespace CRM.Dal
{    
    using System;
    using System.Data.SqlClient;
    using CRM.Entity;
    using CRM.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Data;
    using System.Data.Common;
    using global::Common.Data;

    /// <summary>
    /// Fetches item details by item and company id for filling combo boxes.
    /// </summary>
    public class DL_GetItemDetailsFromID
    {
        /// <summary>
        /// Retrives Item details to fill combroboxes.
        /// </summary>
        /// <param name="IntemID">Item master id to get result</param>
        /// <param name="intCompanyID">Company id to get result</param>
        /// <returns>A dataset containing item values</returns>
        public static DataSet GetItemDetails(int IntemID, int intCompanyID)
        {
            DataSet canDS = new DataSet();

            try
            {
                Ent_GetItemDetailsByID objcandidate = new Ent_GetItemDetailsByID();
                objcandidate.intItem_Master_Id = IntemID;
                objcandidate.intCompany_ID = intCompanyID;
                Database RMSadb = DatabaseFactory.CreateDatabase();
                DbDataAdapter objcan_adapter = RMSadb.GetDataAdapter();
                DbCommand RMScan_Command = RMSadb.GetStoredProcCommand("Proc_Get_ItemDetailsWitItemID");
                RMSadb.AddInParameter(RMScan_Command, "@intItem_Master_Id", DbType.Int32, objcandidate.intItem_Master_Id);
                RMSadb.AddInParameter(RMScan_Command, "@intCompany_ID", DbType.Int32, objcandidate.intCompany_ID);
                // Fill opens and closes the connection itself, so no Open call is needed.
                using (DbConnection conn = RMSadb.CreateConnection())
                {
                    objcan_adapter.SelectCommand = RMScan_Command;
                    objcan_adapter.SelectCommand.Connection = conn;
                    objcan_adapter.Fill(canDS);
                }


                return canDS;
            }
            catch (SqlException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
