/*
 * Saves reject and rework records for in-house production through two Addrecords overloads, each
 * handing off to a matching private DBOperations. The five-array overload serializes the master
 * plus the detail, account, credit/debit note and package arrays to XML and calls one procedure.
 * The two-array overload sends only master and detail XML to the procedure ending in ViaDC. Both
 * pass the operation string through and return the procedure's first value. On any exception both
 * return 0 with retVal -1 and the exception message in Errordescription.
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

    public class RejectReworkInhouseProduction_Dal
    {


        public static int Addrecords(RejectReworkInhouseProduction_Master_Entity RRIPM, RejectReworkInhouseProduction_Drec_Entity[] RRIPD, RejectReworkInhouseProduction_AccDrec_Entity[] RRIPAD, RejectReworkInhouseProduction_CrDrNote_Entity[] RRIPCDNote, RejectReworkInhouseProduction_pakage_Entity[] RPIPPakage, ref int retVal, ref int affectedRec, ref string Errordescription, string Operation_Type)
        {
            
            return DBOperations(RRIPM, RRIPD,RRIPAD,RRIPCDNote,RPIPPakage, ref retVal, Operation_Type, ref affectedRec, ref Errordescription);
        }
        
        /// <summary>
        /// Serialization runs inside the try, so a null array fails with NullReferenceException
        /// from GetType and is reported through retVal -1 rather than thrown. The parameter order
        /// differs from Addrecords: Operation comes before affectedRec.
        /// </summary>
        private static int DBOperations(RejectReworkInhouseProduction_Master_Entity RRIPM, RejectReworkInhouseProduction_Drec_Entity[] RRIPD,RejectReworkInhouseProduction_AccDrec_Entity[] RRIPAD, RejectReworkInhouseProduction_CrDrNote_Entity[] RRIPCDNote, RejectReworkInhouseProduction_pakage_Entity[] RPIPPakage, ref int retVal, string Operation, ref int affectedRec, ref string Errordescription)
        {
            Errordescription = "";
            try
            {
                retVal = 0;
                int returnval = 0;

                string MainXml = CommonMethod.GetXML(RRIPM, RRIPM.GetType());
                string Drec = CommonMethod.GetXML(RRIPD, RRIPD.GetType());
                string ACCDrec = CommonMethod.GetXML(RRIPAD, RRIPAD.GetType());
                string CrDrNotedrec = CommonMethod.GetXML(RRIPCDNote, RRIPCDNote.GetType());
                string Pakage = CommonMethod.GetXML(RPIPPakage, RPIPPakage.GetType());
                Database SQCDb = DatabaseFactory.CreateDatabase();
                using (DbConnection SQCConn = SQCDb.CreateConnection())
                {
                    DbCommand cmd;
                    cmd = SQCDb.GetStoredProcCommand("RejectReworkInhouseProduction_Operation");
                    cmd.Connection = SQCConn;
                    // The connection must be open before ExecuteScalar, which does not open it
                    // itself. The using block closes it even if the call throws.
                    SQCConn.Open();
                    SQCDb.AddInParameter(cmd, "@RRIPMainxml", DbType.Xml, MainXml);
                    SQCDb.AddInParameter(cmd, "@RRIPDrecxml", DbType.Xml, Drec);
                    SQCDb.AddInParameter(cmd, "@RRIPAccDrecxml", DbType.Xml, ACCDrec);
                    SQCDb.AddInParameter(cmd, "@RRIPCrDrNotexml", DbType.Xml, CrDrNotedrec);
                    SQCDb.AddInParameter(cmd, "@xmlPRIPMPakage", DbType.Xml, Pakage);
                    SQCDb.AddInParameter(cmd, "@Operation", DbType.String, Operation);

                    // A null scalar (no rows) converts to 0, which is the same as the failure
                    // return, so callers must check retVal and not the return value alone. A
                    // DBNull scalar throws InvalidCastException and is caught below.
                    returnval = Convert.ToInt32(cmd.ExecuteScalar());
                    SQCConn.Close();


                    return returnval;
                }
            }

            catch (Exception ex)
            {
                // A single catch handles SQL and other errors alike, and the exception's own
                // message is passed back rather than a fixed text.
                Errordescription = ex.Message.ToString();
                retVal = -1;
                return 0;
            }

            
        }


        /// <summary>
        /// Sends only the master and detail arrays, to the ViaDC procedure, with the same return
        /// and error rules as the five-array overload.
        /// </summary>
        public static int Addrecords(RejectReworkInhouseProduction_Master_Entity RRIPM, RejectReworkInhouseProduction_Drec_Entity[] RRIPD, ref int retVal, ref int affectedRec, ref string Errordescription, string Operation_Type)
        {

            return DBOperations(RRIPM, RRIPD, ref retVal, Operation_Type, ref affectedRec, ref Errordescription);
        }

        private static int DBOperations(RejectReworkInhouseProduction_Master_Entity RRIPM, RejectReworkInhouseProduction_Drec_Entity[] RRIPD, ref int retVal, string Operation, ref int affectedRec, ref string Errordescription)
        {
            Errordescription = "";
            try
            {
                retVal = 0;
                int returnval = 0;

                string MainXml = CommonMethod.GetXML(RRIPM, RRIPM.GetType());
                string Drec = CommonMethod.GetXML(RRIPD, RRIPD.GetType());
                
                Database SQCDb = DatabaseFactory.CreateDatabase();
                using (DbConnection SQCConn = SQCDb.CreateConnection())
                {
                    DbCommand cmd;
                    cmd = SQCDb.GetStoredProcCommand("RejectReworkInhouseProduction_OperationViaDC");
                    cmd.Connection = SQCConn;
                    SQCConn.Open();
                    SQCDb.AddInParameter(cmd, "@RRIPMainxml", DbType.Xml, MainXml);
                    SQCDb.AddInParameter(cmd, "@RRIPDrecxml", DbType.Xml, Drec);
                   
                    SQCDb.AddInParameter(cmd, "@Operation", DbType.String, Operation);

                    // As in the other overload, a null scalar yields 0 and only retVal tells
                    // success from failure.
                    returnval = Convert.ToInt32(cmd.ExecuteScalar());
                    SQCConn.Close();


                    return returnval;
                }
            }

            catch (Exception ex)
            {
                Errordescription = ex.Message.ToString();
                retVal = -1;
                return 0;
            }


        }

    }
}
