/*
 * Fetches the details for one BOM and company by running one stored procedure through the
 * inherited helper and returning every result set it produces.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CRM.Entity;
using CRM.Common;
using Common.Data;

namespace CRM.Dal
{
    public class BOM_DL : BaseDataAccess
    {
        public const string SP_GET_BOM_ID = "usp_GetBOMID";
        public DataSet GetBOMDetails(GetBOM objGetBOM)
        {
            try
            {

                List<GetBOM> dr = new List<GetBOM>();
                // The values bind by position to the procedure's discovered parameters, so this
                // order must match the procedure's declaration.
                object[] param = new object[] { objGetBOM.intBOMID, objGetBOM.intCompanyID };
                return this.executeDataSet(SP_GET_BOM_ID, param);

            }
            catch
            {
                throw;
            }
        }
    }
}
