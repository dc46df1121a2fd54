/*
 * Reads expiring AMC details for one company, accounting year, location and project by filling a
 * DataSet from a stored procedure. The public method only forwards to the private worker, and
 * errors reach the caller unchanged.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;


namespace CRM.Dal
{
    public class dlAmcUA
    {
        /// <summary>
        /// Static, so the value is shared by every caller in the application domain.
        /// </summary>
        static string user;
        public static string User
        {
            get { return user; }
            set { user = value; }
        }


        public static DataSet View_AMC(int Company_ID, int Company_Accounting_Year_ID, int Location_ID,int Project_ID)
        {
            return View_AMC_Details(Company_ID, Company_Accounting_Year_ID, Location_ID,Project_ID);
        }

       

        /// <summary>
        /// Every exception is rethrown to the caller.
        /// </summary>
        private static DataSet View_AMC_Details(int Company_ID, int Company_Accounting_Year_ID, int Location_ID, int Project_ID)
        {
            DataSet ds = new DataSet();

            try
            {
                

                Database database = DatabaseFactory.CreateDatabase();

                DbDataAdapter da = database.GetDataAdapter();

                DbCommand cmd = database.GetStoredProcCommand("proc_getExpiringAmcDetails");

                // All four ids are sent as Int32 parameters, and the procedure decides which
                // records each value selects.
                database.AddInParameter(cmd, "@intCompany_Id", DbType.Int32, Company_ID);
                database.AddInParameter(cmd, "@intCompany_Accounting_Year_ID", DbType.Int32, Company_Accounting_Year_ID);
                database.AddInParameter(cmd, "@intLocation_ID", DbType.Int32, Location_ID);
                database.AddInParameter(cmd, "@intProjectID", DbType.Int32, Project_ID);

                using (DbConnection con = database.CreateConnection())
                {
                    da.SelectCommand = cmd;
                    da.SelectCommand.Connection = con;
                    // Fill opens the connection itself and closes it after reading, so the using
                    // block only has to dispose it.
                    da.Fill(ds);
                }
                return ds;
            }


            catch (SqlException exc)
            {

                throw;
              
            }
            catch (Exception exc)
            {

                throw;
            
            }



        }

    }
}
