/*
 * Records a department goods receipt. It serializes the receipt rows, the receipt header, its
 * detail lines and its pending lines to XML and passes them with an issue id to one stored
 * procedure. Only an insert entry point exists. The integer the procedure returns is handed back,
 * and errors are turned into a message and a negative retVal.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CRM.Entity;
using CRM.Common;


namespace CRM.Dal
{
    public class Dal_RawMaterialReceiveNoteForDept
    {
        #region "properties"

        public static string User { get; set; }

        #endregion
        #region "Add, update, delete"
        /// <summary>
        /// Passes operation code "I" and forwards the issue id and all four payloads unchanged.
        /// </summary>
        public static int AddRecord(int issuedid,RawMaterialReceiveNoteForDept[] grfd, RawMaterialReceiptNote_DeptMain main, RawMaterialReceiptNote_DeptDrec[] drec, RawMaterialReceiptNote_DeptPending[] pending, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {

            return DBOperations(issuedid, "I", grfd,main, drec, pending, ref retVal, ref affectedRecords, ref errorDescription);
        }


        
        #endregion

        /// <summary>
        /// Serialization happens before the try, so a null main object or a null array throws a
        /// NullReferenceException to the caller. Otherwise the scalar result is converted to int,
        /// giving 0 when no row comes back. A SqlException gives retVal -1 and any other exception
        /// gives -2, and both of these return 0.
        /// </summary>
        private static int DBOperations(int issuedid,string operationType, RawMaterialReceiveNoteForDept[] grfd, RawMaterialReceiptNote_DeptMain main, RawMaterialReceiptNote_DeptDrec[] drec, RawMaterialReceiptNote_DeptPending[] pending, ref int retVal, ref int affectedRecords, ref string errorDescription)
        {
            errorDescription = "";
            affectedRecords = 0;
            retVal = 0;
            int returnvalue;

            string strXML22 = CommonMethod.GetXML(grfd, grfd.GetType());
            string strXML1 = CommonMethod.GetXML(main, main.GetType());
            string strXML = CommonMethod.GetXML(drec, drec.GetType());
            string strXML2 = CommonMethod.GetXML(pending, pending.GetType());

            try
            {
                Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                using (DbConnection dbconn = db.CreateConnection())
                {
                    DbCommand dbcomm = db.GetStoredProcCommand("Proc_GoodReceive_For_Department");
                    dbcomm.Connection = dbconn;
                    dbconn.Open();
                    db.AddInParameter(dbcomm, "@xmlGoodReceiveDept", DbType.Xml, strXML22);
                    db.AddInParameter(dbcomm, "@xmlRawMaterialReceiptNote_DeptMain", DbType.Xml, strXML1);
                    db.AddInParameter(dbcomm, "@xmlRawMaterialReceiptNote_DeptDrec", DbType.Xml, strXML);
                    db.AddInParameter(dbcomm, "@xmlRawMaterialReceiptNote_DeptPending", DbType.Xml, strXML2);
                    // @issueid is the only scalar parameter; it and the four XML payloads are
                    // matched to the procedure by name.
                    db.AddInParameter(dbcomm, "@issueid", DbType.Int32, issuedid);

                    returnvalue = Convert.ToInt32(dbcomm.ExecuteScalar());
                    dbconn.Close();
                    return returnvalue;
                }
            }
            catch (System.Data.SqlClient.SqlException sqle)
            {
                errorDescription = "Database error occured contact admin";
                retVal = -1;
                return 0;
            }
            catch (Exception oe)
            {
                errorDescription = "System error occured contact admin";
                retVal = -2;
                return 0;
            }
        }

        
    }
}
