/*
 * Loads the details of one item for one company into a DataSet by calling a stored procedure with
 * both ids as integer parameters. The adapter adds one table per result set, and exceptions are
 * rethrown unchanged.
 */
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
            DataSet ds = new DataSet();

            try
            {
                // The entity only carries the two ids into the command parameters; nothing else
                // reads it.
                Ent_GetItemDetailsByID objGetItemDetails = new Ent_GetItemDetailsByID();
                objGetItemDetails.intItem_Master_Id = IntemID;
                objGetItemDetails.intCompany_ID = intCompanyID;
                Database RMSadb = DatabaseFactory.CreateDatabase();
                DbDataAdapter da = RMSadb.GetDataAdapter();
                DbCommand cmd = RMSadb.GetStoredProcCommand("Proc_Get_ItemDetailsWitItemID");
                RMSadb.AddInParameter(cmd, "@intItem_Master_Id", DbType.Int32, objGetItemDetails.intItem_Master_Id);
                RMSadb.AddInParameter(cmd, "@intCompany_ID", DbType.Int32, objGetItemDetails.intCompany_ID);
                // The connection is not opened here because DbDataAdapter.Fill opens a closed
                // connection for the fill and closes it again. The using block then disposes it.
                using (DbConnection conn = RMSadb.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = conn;
                    da.Fill(ds);
                }


                return ds;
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
