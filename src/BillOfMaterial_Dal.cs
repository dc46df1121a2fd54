/*
 * Reads and writes bill-of-material records through three stored procedures, using the execute and
 * executeDataSet helpers inherited from BaseDataAccess. The save path turns five child-record
 * arrays into XML strings. It packs them with the header fields and an operation code into one
 * positional value array, then reads a single integer back. A second call fetches a generated code
 * for a company and location, and a third returns the detail rows for a given bill and item as a
 * DataSet. Apart from the procedure-name constants, no state is kept between calls.
 */
using System;
using Common.Data;
using CRM.Entity;
using CRM.Common;
using System.Data;

namespace CRM.Dal
{
    public class BillOfMaterial_Dal : BaseDataAccess 
    {
        #region Declaration Section

        private const string SP_INSERT_UPDATE_BOM_MASTER = "usp_InsertUpdateBOM";
        private const string SP_GET_UNIQUE_CODE = "usp_getvcrCode_for_BOM";
        private const string SP_GET_BOM_DETAILS = "usp_get_BOMDetails";

        #endregion

        #region InsertUpdate

        /// <summary>
        /// Returns the integer in the first column of the first row that the save procedure yields.
        /// Every array argument must be non-null, because GetType is called on each one before it
        /// is serialized; an empty array is accepted. The operation string is passed through
        /// unchanged.
        /// </summary>
        public int DB_operation_InsertUpdate(string operation, BillOfMaterial_Ent BOM, BillOfMaterialProductDrec[] drec, BOMProcess[] BOMP, BOMProcessMaterial[] BOMPM, BOMProcessScrap[] BOMSC, BOMPackageDetails[] BOMPD)
        {
            int returnvalue = 0;
            try
            {
                string strXML = CommonMethod.GetXML(drec, drec.GetType());
                string strXML2 = CommonMethod.GetXML(BOMP, BOMP.GetType());
                string strXML3 = CommonMethod.GetXML(BOMPM, BOMPM.GetType());
                string strXML4 = CommonMethod.GetXML(BOMSC, BOMSC.GetType());
                string strXML5 = CommonMethod.GetXML(BOMPD, BOMPD.GetType());
                // No parameter names travel with these values, so their order is what places each
                // one. The detail XML comes first and the four other XML strings come last, after
                // intPackagingBOM. Inserting or moving an entry shifts every value after it.
                object[] objSqlSqlParams = new object[] {strXML,BOM.vcrBOMID,
                                                        BOM.vcrBOMName,
                                                        BOM.vcrDescription,
                                                        BOM.intItemId,
                                                        BOM.intSizeId,
                                                        BOM.numQuantity,
                                                        BOM.intAdduser,
                                                        BOM.dtAddUser,
                                                        BOM.intCompanyID,
                                                        BOM.intUnitID,
                                                        BOM.dtDate,
                                                        operation,
                                                        BOM.intBOMID,
                                                        BOM.intEditUser,
                                                        BOM.dtEditUser,
                                                        BOM.vcrProductCode,
                                                        BOM.vcrFileUploadPath1,
                                                        BOM.intRevisionId,
                                                        BOM.dtFollowDate,
                                                        BOM.intPackagingBOM ,
                                                        strXML2,
                                                        strXML3,
                                                        strXML4,
                                                        strXML5 };

                IDataReader dr = execute(SP_INSERT_UPDATE_BOM_MASTER, objSqlSqlParams);
                dr.Read();
                // Convert.ToInt32 throws on a DBNull value, and any exception here or above leaves
                // the method unchanged through the rethrow below.
                returnvalue = Convert.ToInt32(dr.GetValue(0));


                return returnvalue;
            }

            catch
            {
                throw;
            }
          
        }
        #endregion
        #region For getting the unique code
        public string get_UniqueCode(int intCompanyID, int intLocation_Id)
        {
            string unique = "";
            object[] objSqlSqlParams = new object[] { intCompanyID ,
                                                       intLocation_Id };

            IDataReader dr = execute(SP_GET_UNIQUE_CODE, objSqlSqlParams);
            dr.Read();
            // Convert.ToString turns a DBNull result into an empty string, so a null code comes
            // back as "" rather than as null.
            unique = Convert.ToString(dr.GetValue(0));
            return unique;
        }
        #endregion
        #region'The sp for getting the drec details following the id supplied'
        //The sp for getting the drec details following the id supplied
        public DataSet getBOMDetails(BillOfMaterial_Ent objBOM)
        {
            // Only the bill id and the item id are sent, in this order; the other fields of objBOM
            // play no part in the query.
            object[] objSqlSqlParams = new object[] { 
                                                        objBOM.intBOMID,                                                    
                                                        objBOM.intItemId
                                                    };

            return executeDataSet(SP_GET_BOM_DETAILS, objSqlSqlParams);

        }
        #endregion


    }
}
