/*
 * Reads lookup lists of id and name pairs from three stored procedures through the inherited
 * execute helper. Each list is returned as a dictionary keyed by the integer in the first column,
 * with the second column's text as the value. The procedure names are public constants, and each
 * method reads every row its reader returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CRM.Entity;
using System.Data;
using CRM.Common;
using Common.Data;
namespace CRM.Dal
{
   public class Operators_Dal:BaseDataAccess  
    {
        public const string SP_GET_OPERATORS = "usp_getCondOperators";
        public const string SP_GET_PROCESS_OPRATOR = "usp_getProcess_Operators";
        public const string SP_GET_PROCESS_TYPE = "pro_bind_process_type";
        /// <summary>
        /// This fn used to Get Operators from db
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, string> getConditionalOperators(int intCompany_Id)
        {
            IDataReader reader = execute(SP_GET_OPERATORS, intCompany_Id);

            Dictionary<int, string> ConditionalOperatorDictionaryList = new Dictionary<int, string>();

            while (reader.Read())
            {

                // Dictionary.Add throws ArgumentException on a repeated key, so the procedure must
                // return distinct ids. A DBNull id throws InvalidCastException. Neither error is
                // caught here.
                ConditionalOperatorDictionaryList.Add(Convert.ToInt32(reader.GetValue(0)), reader.GetValue(1).ToString());

            }

            return ConditionalOperatorDictionaryList;
        }

        //this to get out put process
        public Dictionary<int, string> getprocessoprator() { 
              // Uses the same id and name mapping as above, but this procedure is called with no
              // argument.
              IDataReader reader=execute(SP_GET_PROCESS_OPRATOR);
              Dictionary<int, string> dicprocessoperator = new Dictionary<int, string>();
              while (reader.Read())
              {

                  dicprocessoperator.Add(Convert.ToInt32(reader.GetValue(0)), reader.GetValue(1).ToString());

              }

              return dicprocessoperator;
        }
        public Dictionary<int, string> getprocesstype(string  code)
        {
            // The code string is the procedure's only argument. If no rows come back, the result
            // is an empty dictionary, not null.
            IDataReader reader = execute(SP_GET_PROCESS_TYPE, code);
            Dictionary<int, string> dicprocessoperator = new Dictionary<int, string>();
            while (reader.Read())
            {

                dicprocessoperator.Add(Convert.ToInt32(reader.GetValue(0)), reader.GetValue(1).ToString());

            }

            return dicprocessoperator;
        }

    }
}
