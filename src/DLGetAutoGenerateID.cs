/*
 * Asks a stored procedure for a newly generated ID string, passing the AutoGenerateID settings as
 * XML, and returns that string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Xml;
using CRM.Common;
using CRM.Entity;

namespace CRM.Dal
{
    public class DLGetAutoGenerateID
    {
        public static string getAutoGenerateID(AutoGenerateID AG)
        {
            string getAutoGenerateID = "";            

            // This runs outside the try, so a null AG throws to the caller rather than producing
            // null.
            string xmlIdgenPr = CommonMethod.GetXML(AG, AG.GetType());
            try
            {
                Database crmMainDB = DatabaseFactory.CreateDatabase();
                using (DbConnection connection = crmMainDB.CreateConnection())
                {
                    DbCommand dbCommand = crmMainDB.GetStoredProcCommand("Proc_Generate_All_String_Number_For_ID");
                    dbCommand.Connection = connection;
                    crmMainDB.AddInParameter(dbCommand, "@Parameter", DbType.Xml, xmlIdgenPr);
                    using (IDataReader dr = crmMainDB.ExecuteReader(dbCommand))
                    {
                        // Each row overwrites the result, so only the last row's IDNo survives,
                        // and the second result set, if it has rows, overrides the first; with no
                        // rows in either, "" is returned.
                        while (dr.Read())
                        {
                            getAutoGenerateID = dr["IDNo"].ToString();
                        }
                        dr.NextResult();
                        while (dr.Read())
                        {
                            getAutoGenerateID = dr["IDNo"].ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure yields null, which callers can tell apart from the "" of an empty
                // result.
                return null;
            }
            return getAutoGenerateID;
        }
    }
}
