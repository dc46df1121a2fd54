/*
 * Provides the data calls for incentive setup and reporting. Three instance methods fill drop-down
 * lists through CommonMethod.GetDropDownUtility with fixed keys, and another fills product rows
 * for a parent id using a data adapter. The static save methods serialize header, detail, group
 * and deduction arrays to XML. They send these with a header id, a company id and a one-letter
 * operation code to one procedure, and ViewRecord uses that same procedure with code "V" to read a
 * DataSet back. Those calls report errors through Errordescription, whereas the drop-down, product
 * and totals methods let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    public class Dal_Incentives
    {
        public static string User { get; set; }

        public DataSet BindingPeriods()
        {
            // This empty DataSet is replaced by the utility's result on success; on failure the
            // method rethrows, so it is not returned in either case.
            DataSet ds = new DataSet();
            try
            {
                // On failure the exception reaches the caller, so an empty list means no periods.
                ds = CRM.Common.CommonMethod.GetDropDownUtility("IncentivePeriods");
                return ds;
            }
            catch (Exception ex)
            {
                string error = ex.Message.ToString();
                throw;
            }
        }
        public DataSet BindIncentiveAchievementMode()
        {
            DataSet ds = new DataSet();
            try
            {

                ds = CRM.Common.CommonMethod.GetDropDownUtility("IncentiveAchievementMode");
                return ds;
            }
            catch (Exception ex)
            {
                string error = ex.Message.ToString();
                throw;
            }
        }
        public DataSet BindIncentiveTargetMode(string id)
        {
            DataSet ds = new DataSet();
            try
            {

                ds = CRM.Common.CommonMethod.GetDropDownUtility("IncentiveTargetMode");
                return ds;
            }
            catch (Exception ex)
            {
                string error = ex.Message.ToString();
                throw;
            }
        }

        /// <summary>
        /// The three public writers differ only in the operation code: "I" here, "D" for
        /// Deleterecords and "U" for Updaterecords. A delete still serializes all four arrays, so a
        /// null in any of them ends in an error message rather than a call.
        /// </summary>
        public static void Addrecords(Incentive_Header[] Ih, Incentive_Details[] Id, group_Details[] Gt, Deduction_Details[] Ded, string HeaderID, ref int affectedRec, ref string Errordescription, int CompanyId)
        {
            Dboperations(Ih, Id, Gt, Ded, HeaderID, "I", ref affectedRec, ref Errordescription, CompanyId);
        }
        public static void Deleterecords(Incentive_Header[] Ih, Incentive_Details[] Id, group_Details[] Gt, Deduction_Details[] Ded, string HeaderID, ref int affectedRec, ref string Errordescription, int CompanyId)
        {

            Dboperations(Ih, Id, Gt, Ded, HeaderID, "D", ref affectedRec, ref Errordescription, CompanyId);
        }
        public static void Updaterecords(Incentive_Header[] Ih, Incentive_Details[] Id, group_Details[] Gt, Deduction_Details[] Ded, string HeaderID, ref int affectedRec, ref string Errordescription, int CompanyId)
        {

            Dboperations(Ih, Id, Gt, Ded, HeaderID, "U", ref affectedRec, ref Errordescription, CompanyId);
        }
        /// <summary>
        /// Returns the procedure's DataSet, or null with the exception message in Errordescription
        /// on any failure, including a null array passed to GetXML. affectedRec is not written
        /// here.
        /// </summary>
        public static DataSet ViewRecord(Incentive_Header[] Ih, Incentive_Details[] Id, group_Details[] Gt, Deduction_Details[] Ded, string HeaderID, ref int affectedRec, ref string Errordescription, int CompanyId)
        {
            Errordescription = "";
            try
            {
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbConnection dbconn;
                using (dbconn = db.CreateConnection())
                {
                    DataSet dt = new DataSet();
                    dt.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    String strXML1 = CommonMethod.GetXML(Ih, Ih.GetType());
                    String strXML2 = CommonMethod.GetXML(Id, Id.GetType());
                    String strXML3 = CommonMethod.GetXML(Gt, Gt.GetType());
                    String strXML4 = CommonMethod.GetXML(Ded, Ded.GetType());
                    // Uses the same procedure and the same parameter set as Dboperations; only the
                    // operation code "V" and the use of ExecuteDataSet differ.
                    DbCommand dbcomm = db.GetStoredProcCommand("proc_IncentiveOperations2");
                    dbcomm.Connection = dbconn;
                    dbconn.Open();

                    db.AddInParameter(dbcomm, "@xmlH", DbType.Xml, strXML1);
                    db.AddInParameter(dbcomm, "@xmlD", DbType.Xml, strXML2);
                    db.AddInParameter(dbcomm, "@xmlG", DbType.Xml, strXML3);
                    db.AddInParameter(dbcomm, "@xmlDed", DbType.Xml, strXML4);
                    db.AddInParameter(dbcomm, "@HeaderId", DbType.String, HeaderID);
                    db.AddInParameter(dbcomm, "@Operation", DbType.String, "V");
                    db.AddInParameter(dbcomm, "@intcompanyId", DbType.Int32, CompanyId);

                    dt = db.ExecuteDataSet(dbcomm);
                    dbconn.Close();
                    return dt;
                }
            }
            catch (Exception exp)
            {
                Errordescription = exp.Message.ToString();
                return null;
            }
        }

        /// <summary>
        /// Reports the outcome only through its ref outputs: Errordescription is empty on success
        /// and holds the exception message otherwise. affectedRec is assigned only after
        /// ExecuteNonQuery completes, so on failure it keeps the caller's value.
        /// </summary>
        private static void Dboperations(Incentive_Header[] Ih, Incentive_Details[] Id, group_Details[] Gt, Deduction_Details[] Ded, string HeaderID, string Operation, ref int affectedRec, ref string Errordescription, int CompanyId)
        {

            Errordescription = "";
            try
            {
                // Serialization sits inside the try. A null array therefore ends as a
                // NullReferenceException message in Errordescription instead of an exception for
                // the caller.
                String strXML1 = CommonMethod.GetXML(Ih, Ih.GetType());
                String strXML2 = CommonMethod.GetXML(Id, Id.GetType());
                String strXML3 = CommonMethod.GetXML(Gt, Gt.GetType());
                String strXML4 = CommonMethod.GetXML(Ded, Ded.GetType());
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbConnection dbconn;
                using (dbconn = db.CreateConnection())
                {
                    DbCommand dbcomm = db.GetStoredProcCommand("proc_IncentiveOperations2");
                    dbcomm.Connection = dbconn;
                    dbconn.Open();

                    db.AddInParameter(dbcomm, "@xmlH", DbType.Xml, strXML1);
                    db.AddInParameter(dbcomm, "@xmlD", DbType.Xml, strXML2);
                    db.AddInParameter(dbcomm, "@xmlG", DbType.Xml, strXML3);
                    db.AddInParameter(dbcomm, "@xmlDed", DbType.Xml, strXML4);
                    db.AddInParameter(dbcomm, "@HeaderId", DbType.String, HeaderID);
                    db.AddInParameter(dbcomm, "@Operation", DbType.String, Operation);
                    db.AddInParameter(dbcomm, "@intcompanyId", DbType.Int32, CompanyId);

                    // The count can be -1 if the procedure suppresses row counts.
                    affectedRec = dbcomm.ExecuteNonQuery();
                    dbconn.Close();
                }
            }
            catch (Exception exp)
            {
                Errordescription = exp.Message.ToString();
            }

        }

        /// <summary>
        /// Fills and returns product rows for a parent product id; any error is rethrown to the
        /// caller.
        /// </summary>
        public DataSet General(string Id)
        {
            DataSet dsProduct = new DataSet();
            try
            {
                string spName = "usp_Select_Product";
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                DbDataAdapter dadapter = db.GetDataAdapter();
                DbCommand dbCommand = db.GetStoredProcCommand(spName);
                // Id must parse as an integer; otherwise Convert throws and the error is rethrown.
                db.AddInParameter(dbCommand, "@ParentProductId", DbType.Int32, Convert.ToInt32(Id));
                DbConnection dbConnection;
                using (dbConnection = db.CreateConnection())
                {
                    dadapter.SelectCommand = dbCommand;
                    dadapter.SelectCommand.Connection = dbConnection;
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why there is no explicit Open here.
                    dadapter.Fill(dsProduct);
                }
                return dsProduct;
            }
            catch (Exception ex)
            {
                string error = ex.Message.ToString();
                throw;
            }
        }
        /// <summary>
        /// This one has no try block, so database errors reach the caller.
        /// </summary>
        public static DataSet incentive(int CompanyID, int AccountingYear,DateTime PDate)
        {

            Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbConnection dbconn;
            using (dbconn = db.CreateConnection())
            {
                // Runs the totals procedure for a company, accounting year and date, and returns
                // its result sets as one DataSet.
                DbCommand dbcomm = db.GetStoredProcCommand("Proc_Get_Total_Incentive_Of_All_The_Employees");
                dbcomm.Connection = dbconn;
                dbconn.Open();

                db.AddInParameter(dbcomm, "@CompanyID", DbType.Int32, CompanyID);
                db.AddInParameter(dbcomm, "@AccountingYear", DbType.Int32, AccountingYear);
                db.AddInParameter(dbcomm, "@PDate", DbType.DateTime , PDate);
                DataSet ds = db.ExecuteDataSet(dbcomm);
                dbconn.Close();
                return ds;
            }
        }

    }
}
