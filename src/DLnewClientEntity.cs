/*
 * Saves new-client enquiries and reads a single enquiry back through stored procedures. The Add,
 * Delete and Modify methods differ only in the operation code ("I", "D" or "U") that they pass,
 * together with CONSTANTVALUE.Decider, to one of two helpers. DBOperations takes one Product,
 * calls CRM_NewClient_n_Destianton and returns its scalar result as a string. DBOperations1 takes
 * a Product array, calls the _temp procedure and reports an affected-row count. Both serialize
 * every entity to XML and send five Xml parameters plus the two strings in a single call.
 */
using System;
using System.Data;
using System.Data.Common; //ADO.NET
using System.Data.SqlClient; //ADO.NET SQL Server specific
using Microsoft.Practices.EnterpriseLibrary.Data;

using CRM.Entity;
using CRM.Common;

namespace CRM.Dal
{
    /// <summary>
    /// Has no fields, and every call creates its own Database and connection.
    /// </summary>
    public class DLnewClientEntity
    {
        #region DB Operations

        /// <summary>
        /// Returns whatever DBOperations yields: the procedure's scalar result as text, or an empty
        /// string when nothing came back or the call failed.
        /// </summary>
        public static string AddRecord(NewClientEntity En, NewLead NL, Product Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("I", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }

        /// <summary>
        /// The array-product variant returns nothing, so the caller reads the outcome only from
        /// retVal, affectedRecords and errorDescription.
        /// </summary>
        public static void AddRecord1(NewClientEntity En, NewLead NL, Product[] Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations1("I", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }


        /// <summary>
        /// Delete still sends the full set of entities, because the procedure receives the same
        /// parameters for every operation code.
        /// </summary>
        public static string DeleteRecord(NewClientEntity En, NewLead NL, Product Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("D", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void DeleteRecord1(NewClientEntity En, NewLead NL, Product[] Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations1("D", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }


        /// <summary>
        /// "U" selects the update branch inside the procedure, while the helper code path is the
        /// same as for insert and delete.
        /// </summary>
        public static string ModifyRecord(NewClientEntity En, NewLead NL, Product Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            return DBOperations("U", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }

        public static void ModifyRecord1(NewClientEntity En, NewLead NL, Product[] Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            DBOperations1("U", CONSTANTVALUE.Decider, En, NL, Prod, Dx, c, ref retVal, ref affectedRecords, ref errorDescription);
        }
        #endregion

        #region Get Methods

        /// <summary>
        /// Passes 0 as the enquiry id, and what 0 selects is decided by the procedure.
        /// </summary>
        public static DataSet GetNewLead()
        {
            return GetNewLeadDetails(0);
        }

        public static DataSet GetNewLead(int EnquiryId)
        {
            return GetNewLeadDetails(EnquiryId);
        }

        #endregion

        #region Helper Method
        /// <summary>
        /// Common function to do all transcation related to database
        /// </summary>
        ///
        /// ================================================================================
        /// Description     : Common function to do insert,edit,delete opertions in database
        ///                   Operation Types:
        ///                   I - Insert
        ///                   U - Update
        ///                   D - Delete
        /// ================================================================================
        private static string DBOperations(string operationType, string Decider1, NewClientEntity En, NewLead NL, Product Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // EnquiryID starts empty and is assigned only from ExecuteScalar, so every failure
            // path returns an empty string.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            string EnquiryID = "";

            //Convert obj array into xml and prepare for insert
            string CustomerXML = CommonMethod.GetXML(c, c.GetType());
            // Each object argument is dereferenced through GetType() before the try, so a null c,
            // Dx, En, NL or Prod throws to the caller without setting retVal.
            string DxXml = CommonMethod.GetXML(Dx, Dx.GetType());
            string objXml = CommonMethod.GetXML(En, En.GetType());
            string ELobjXml = CommonMethod.GetXML(NL, NL.GetType());
            string ProdXml = CommonMethod.GetXML(Prod, Prod.GetType());
            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    DbCommand cmd;

                    cmd = db.GetStoredProcCommand("CRM_NewClient_n_Destianton");
                    cmd.Connection = conn;
                    // The connection is opened explicitly because ExecuteScalar needs an open
                    // connection.
                    conn.Open();
                    //Add all the paramaeters that matches with sp defintion.


                    db.AddInParameter(cmd, "@EnquiryMaster", DbType.Xml, ELobjXml);
                    db.AddInParameter(cmd, "@EnquiryProduct", DbType.Xml, ProdXml);
                    db.AddInParameter(cmd, "@NewClientxml", DbType.Xml, objXml);
                    db.AddInParameter(cmd, "@newDestination", DbType.Xml, DxXml);
                    db.AddInParameter(cmd, "@PersonDetails", DbType.Xml, CustomerXML);
                    // @EOprn carries the I, U or D code, and @Decider carries the constant passed
                    // in by the public wrapper.
                    db.AddInParameter(cmd, "@EOprn", DbType.String, operationType);
                    db.AddInParameter(cmd, "@Decider", DbType.String, Decider1);
                    // ExecuteScalar returns the first column of the first row. Convert.ToString
                    // turns both null (no rows) and DBNull into an empty string, so an empty
                    // result is indistinguishable from a failure unless retVal is checked.
                    EnquiryID = Convert.ToString(cmd.ExecuteScalar());
                    
                    conn.Close();
                    // Returning inside the using block still disposes the connection.
                    // affectedRecords stays 0 on this path, since only a scalar is read.
                    return EnquiryID;
                }
                
            }
            catch (SqlException ex)
            {
                // On a database error, the -1 code is set and the empty EnquiryID is returned.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
                return EnquiryID;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
                return EnquiryID;
            }
        }

        private static void DBOperations1(string operationType, string Decider1, NewClientEntity En, NewLead NL, Product[] Prod, DestinationEntity[] Dx, Customer c, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            // DBOperations1 resets its outputs the same way but has no return value, so callers
            // rely entirely on these outputs.
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;


            //Convert obj array into xml and prepare for insert
            string CustomerXML = CommonMethod.GetXML(c, c.GetType());
            string DxXml = CommonMethod.GetXML(Dx, Dx.GetType());
            string objXml = CommonMethod.GetXML(En, En.GetType());
            string ELobjXml = CommonMethod.GetXML(NL, NL.GetType());
            // Prod here is an array, so its XML holds several products, where DBOperations
            // serializes a single one.
            string ProdXml = CommonMethod.GetXML(Prod, Prod.GetType());
            try
            {

                Database db = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    DbCommand cmd;

                    // Calls the _temp procedure with the same parameter names as DBOperations, so
                    // the two procedures must accept the same parameter list.
                    cmd = db.GetStoredProcCommand("CRM_NewClient_n_Destianton_temp");
                    cmd.Connection = conn;
                    conn.Open();
                    //Add all the paramaeters that matches with sp defintion.


                    db.AddInParameter(cmd, "@EnquiryMaster", DbType.Xml, ELobjXml);
                    db.AddInParameter(cmd, "@EnquiryProduct", DbType.Xml, ProdXml);
                    db.AddInParameter(cmd, "@NewClientxml", DbType.Xml, objXml);
                    db.AddInParameter(cmd, "@newDestination", DbType.Xml, DxXml);
                    db.AddInParameter(cmd, "@PersonDetails", DbType.Xml, CustomerXML);
                    db.AddInParameter(cmd, "@EOprn", DbType.String, operationType);
                    db.AddInParameter(cmd, "@Decider", DbType.String, Decider1);
                    // affectedRecords is the value reported by ExecuteNonQuery, and retVal stays 0
                    // on success.
                    affectedRecords = cmd.ExecuteNonQuery();
                    conn.Close();
                    
                }

            }
            catch (SqlException ex)
            {
                // The failure codes match DBOperations: -1 for a SqlException and -2 for anything
                // else.
                errorDescription = "Database error occur contact admin";
                retVal = -1;
            }
            catch (Exception ex)
            {
                errorDescription = "System error occur contact admin";
                retVal = -2;
            }
        }
        /// <summary>
        /// Unlike the purchase lookups, this rethrows a failure instead of returning null.
        /// </summary>
        private static DataSet GetNewLeadDetails(int EnquiryId)
        {
            DataSet ds = new DataSet();
            try
            {
                // The id is wrapped in a NewLead and serialized, so the procedure receives an XML
                // document under @EnquiryId rather than an integer.
                NewLead cr = new NewLead();
                cr.EnquiryId  = EnquiryId;
                string objXml = CommonMethod.GetXML(cr, cr.GetType());
                Database db = DatabaseFactory.CreateDatabase();

                DbDataAdapter dbAdap = db.GetDataAdapter();

                DbCommand cmd;

                cmd = db.GetStoredProcCommand("CRM_BindSingleEnquiry");
                db.AddInParameter(cmd, "@EnquiryId", DbType.Xml, objXml);

                // As in the purchase reads, Fill opens and closes the connection itself, and the
                // using block disposes it.
                using (DbConnection conn = db.CreateConnection())
                {
                    dbAdap.SelectCommand = cmd;
                    dbAdap.SelectCommand.Connection = conn;

                    dbAdap.Fill(ds);
                }

                return ds;
            }
            catch (SqlException ex)
            {
                // A bare throw keeps the original stack trace, so the caller sees where the
                // database call actually failed.
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #endregion
    }
}
