/*
 * Looks up a ledger name by id through a stored procedure and returns the vcrLedgerName column of
 * the first row. An empty result throws IndexOutOfRangeException.
 */
using Common.Data;
using System.Data;

namespace CRM.Dal
{
    public class Common_Dal : BaseDataAccess
    {
        public string getLedgerName(int intLedgerId)
        {

            object[] objparams = new object[1];

            // The values are passed by position, so their order must match the procedure's
            // parameter list.
            objparams[0] = intLedgerId;

            DataTable dtTable = executeDataTable("Proc_Erp_Trn_Get_Vender_Details", objparams);

            return dtTable.Rows[0]["vcrLedgerName"].ToString();
        }

    }
}
