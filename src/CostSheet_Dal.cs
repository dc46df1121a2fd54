using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;
using System.Data.SqlClient;
using Common.Data;
namespace CRM.Dal
{
    /// <summary>
    /// Saves final cost sheet rows through the formula calculation procedure.
    /// </summary>
    public class CostSheet_Dal:BaseDataAccess 
    {
        //SP for Add Details

        private const string SP_Insert_Final_CostSheet_Details = "Proc_FinalFormulaCalculation";
        /// <summary>
        /// -->This method is used to Save & Update the Cost sheet Details.
        /// </summary>
        /// <param name="CSE"></param>
      
        /// <returns></returns>
        public int DB_operation_InsertUpdate(CostSheet_Entity[] CSE)
        {
            int res = 0;
            try
            {


                string strParam = CommonMethod.GetXML(CSE, CSE.GetType());
                // The reader is neither checked nor disposed; the first column of the first row is
                // the result.
                IDataReader dr = execute(SP_Insert_Final_CostSheet_Details, strParam);
                // If no row comes back, Read returns false and GetValue throws; the catch rethrows
                // it to the caller.
                dr.Read();
                res = Convert.ToInt32(dr.GetValue(0));
            }


            catch
            {
                throw;
            }

            return res;
        }

      

    }
}
