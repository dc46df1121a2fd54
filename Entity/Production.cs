/*
 * Declares data holders made only of public auto-properties. Many small classes carry just their
 * own id plus a shared id such as intBOMID, intProcessId, intInspection_ID, intBatchProcessID or
 * intRejectReworkId. Those matching names are the only connection the code shows between the
 * classes. The spelling of company, year and location ids is not uniform: BatchProcess uses
 * intCompanyID and intLocationID, Ent_Inspection_Main uses intCompany_Accounting_Year_Id and
 * intLocation_Id, and StockChk_Ent uses intCompany_Id. As a result, each of these reaches XML
 * under a different element name.
 */
using System;

namespace CRM.Entity
{
    /// <summary>
    /// Holds only its own id and intBOMID, as BOMProcessMaterial and BOMProcessScrap do. These
    /// classes differ only in their class name, which XmlSerializer uses as the root element.
    /// </summary>
    public class BOMPackageDetails
    {
        public int intBOMPackageDetailsID { get; set; }
        public int intBOMID { get; set; }
    }

    public class BOMProcess
    {
        public int intBOMProcessID { get; set; }
        public int intBOMID { get; set; }
        public int intProcessId { get; set; }
    }

    public class BOMProcessMaterial
    {
        public int intBOMProcessMaterialID { get; set; }
        public int intBOMID { get; set; }
    }

    public class BOMProcessScrap
    {
        public int intBOMProcessScrapID { get; set; }
        public int intBOMID { get; set; }
    }

    /// <summary>
    /// Holds the batch id twice, as int intBatchProcessID and string vcrBatchProcessID, and the
    /// manufactured product both as intProdManufacured and vcrProdManufacured. Setting one member
    /// of a pair does not change the other, and nothing here checks that the two agree.
    /// </summary>
    public class BatchProcess
    {
        public string vcrProcessBatchName { get; set; }
        public int intBOMID { get; set; }
        public int intBatchProcessID { get; set; }
        public string vcrBatchProcessID { get; set; }
        public string vcrCostCenterName { get; set; }
        public string vcrPriority { get; set; }
        public int intProdManufacured { get; set; }
        public string vcrProdManufacured { get; set; }
        public decimal numQuantity { get; set; }
        public int intCostCenterID { get; set; }
        public int intLocationID { get; set; }
        public int intCompanyAccountingYearID { get; set; }
        public DateTime dtStartDate { get; set; }
        public DateTime dtEndDate { get; set; }
        /// <summary>
        /// The audit users are int ids with no matching audit dates. BillOfMaterial_Ent, by
        /// contrast, pairs its user ids with DateTime stamps, and ProductionProcess_Ent keeps the
        /// operator as a string.
        /// </summary>
        public int intAddUser { get; set; }
        public int intEditUser { get; set; }
        public int intCompanyID { get; set; }
    }

    public class BatchProcessItemDrec
    {
        public int intBatchProcessItemID { get; set; }
        public int intBatchProcessID { get; set; }
    }

    public class BillOfMaterialProductDrec
    {
        public int intBOMDrecID { get; set; }
        public int intBOMID { get; set; }
    }

    /// <summary>
    /// numQuantity is decimal, so a quantity of 2.50 keeps both decimal places when GetXML writes
    /// it. dtDate, dtAddUser, dtEditUser and dtFollowDate are DateTime, and when never assigned
    /// they serialize as DateTime.MinValue rather than being omitted.
    /// </summary>
    public class BillOfMaterial_Ent
    {
        public int intBOMID { get; set; }
        public int intItemId { get; set; }
        public string vcrBOMID { get; set; }
        public string vcrBOMName { get; set; }
        public string vcrDescription { get; set; }
        public int intSizeId { get; set; }
        public decimal numQuantity { get; set; }
        /// <summary>
        /// Spelled intAdduser with a lower-case u, whereas BatchProcess uses intAddUser. XML
        /// element names are case-sensitive, so the two are different elements.
        /// </summary>
        public int intAdduser { get; set; }
        public DateTime dtAddUser { get; set; }
        public int intCompanyID { get; set; }
        public int intUnitID { get; set; }
        public DateTime dtDate { get; set; }
        public int intEditUser { get; set; }
        public DateTime dtEditUser { get; set; }
        public string vcrProductCode { get; set; }
        public string vcrFileUploadPath1 { get; set; }
        public int intRevisionId { get; set; }
        public DateTime dtFollowDate { get; set; }
        public int intPackagingBOM { get; set; }
    }

    public class CostSheet_Entity
    {
        public int intCostSheetId { get; set; }
    }

    public class Ent_Inspection_Account_Drec
    {
        public int intInspection_Account_Drec_ID { get; set; }
        public int intInspection_ID { get; set; }
    }

    public class Ent_Inspection_Drec
    {
        public int intInspection_Drec_ID { get; set; }
        public int intInspection_ID { get; set; }
    }

    public class Ent_Inspection_Faulty
    {
        public int intInspection_Faulty_ID { get; set; }
        public int intInspection_ID { get; set; }
    }

    public class Ent_Inspection_Faulty_Account_Drec
    {
        public int intInspection_Faulty_Account_Drec_ID { get; set; }
        public int intInspection_ID { get; set; }
    }

    /// <summary>
    /// intstatus is an int and reads as 0 until it is set. vcrLedgerName is the only string and is
    /// omitted from serialized output while it is null.
    /// </summary>
    public class Ent_Inspection_Main
    {
        public int intInspection_ID { get; set; }
        public DateTime dtInspectionDate { get; set; }
        public int intCompany_Accounting_Year_Id { get; set; }
        public int intLocation_Id { get; set; }
        public int intstatus { get; set; }
        public string vcrLedgerName { get; set; }
    }

    public class Ent_mnf_RawMaterial_entry
    {
        public int intRawMaterialEntryId { get; set; }
        public int intBatchProcessID { get; set; }
    }

    public class Ent_mnf_prod_report_entry
    {
        public int intProdReportEntryId { get; set; }
        public int intBatchProcessID { get; set; }
    }

    public class Final_Formula
    {
        public int intFinalFormulaId { get; set; }
        public int intProcessId { get; set; }
    }

    public class GetBOM
    {
        public int intBOMID { get; set; }
        public int intCompanyID { get; set; }
    }

    public class ProcessCostFactors
    {
        public int intProcessCostFactorsId { get; set; }
        public int intProcessId { get; set; }
    }

    /// <summary>
    /// Carries intCostFactorId, a name that ProductionProcess_Ent also uses, beside intProcessId.
    /// </summary>
    public class ProcessUnitCondition
    {
        public int intProcessUnitConditionId { get; set; }
        public int intProcessId { get; set; }
        public int intCostFactorId { get; set; }
    }

    public class Process_Formula
    {
        public int intProcessFormulaId { get; set; }
        public int intProcessId { get; set; }
    }

    /// <summary>
    /// intMinDaysRequired and intMaxDaysRequired are independent ints. The class does not keep the
    /// minimum at or below the maximum, so values of 5 and 3 are stored exactly as given.
    /// </summary>
    public class ProductionProcess_Ent
    {
        public int intCompany_Id { get; set; }
        public int intProcessId { get; set; }
        public int intCostFactorId { get; set; }
        public string vcrProcess { get; set; }
        public int intProcessType { get; set; }
        public string vcrDescription { get; set; }
        public string vcrDocUpload { get; set; }
        public int intMinDaysRequired { get; set; }
        public int intMaxDaysRequired { get; set; }
        public string vcrAdd_Opr { get; set; }
        public DateTime dtAdd_Date { get; set; }
        public string vcrEdit_Opr { get; set; }
        public DateTime dtEdit_Date { get; set; }
        public int intCategoryId { get; set; }
        public string vcrProcessName { get; set; }
        public DateTime dtFollowDate { get; set; }
    }

    public class RawMaterialReceiptNote_DeptDrec
    {
        public int intReceiptNoteDrecId { get; set; }
        public int intReceiptNoteId { get; set; }
    }

    public class RawMaterialReceiptNote_DeptMain
    {
        public int intReceiptNoteId { get; set; }
        public int intIssueId { get; set; }
    }

    public class RawMaterialReceiptNote_DeptPending
    {
        public int intReceiptNotePendingId { get; set; }
        public int intReceiptNoteId { get; set; }
    }

    public class RawMaterialReceiveNoteForDept
    {
        public int intReceiveNoteForDeptId { get; set; }
        public int intIssueId { get; set; }
    }

    /// <summary>
    /// One of four classes that carry intRejectReworkId beside their own id. That name matches the
    /// single property of RejectReworkInhouseProduction_Master_Entity.
    /// </summary>
    public class RejectReworkInhouseProduction_AccDrec_Entity
    {
        public int intRejectReworkAccDrecId { get; set; }
        public int intRejectReworkId { get; set; }
    }

    public class RejectReworkInhouseProduction_CrDrNote_Entity
    {
        public int intRejectReworkCrDrNoteId { get; set; }
        public int intRejectReworkId { get; set; }
    }

    public class RejectReworkInhouseProduction_Drec_Entity
    {
        public int intRejectReworkDrecId { get; set; }
        public int intRejectReworkId { get; set; }
    }

    public class RejectReworkInhouseProduction_Master_Entity
    {
        public int intRejectReworkId { get; set; }
    }

    public class RejectReworkInhouseProduction_pakage_Entity
    {
        public int intRejectReworkPakageId { get; set; }
        public int intRejectReworkId { get; set; }
    }

    /// <summary>
    /// fromDate and toDate are plain strings, so their format is whatever the caller supplies. Six
    /// of the int flags, such as intSold and intPackaging, share names and type with getItem and
    /// Item_Entity in Purchase.cs, while intTesterItem has no counterpart in those classes.
    /// </summary>
    public class StockChk_Ent
    {
        public int intCompany_Id { get; set; }
        public int intItem_Master_Id { get; set; }
        public int intSizeID { get; set; }
        public int intCostCentreId { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public string fromDate { get; set; }
        public string toDate { get; set; }
        public int intintermidiateProduct { get; set; }
        public int intSold { get; set; }
        public int intPurchase { get; set; }
        public int intMaterial { get; set; }
        public int intTesterItem { get; set; }
        public int intTradingAndNonTrading { get; set; }
        public int intPackaging { get; set; }
        public int intLocation_Id { get; set; }
    }

    public class VendorProcess_CFComponents
    {
        public int intVendorProcessCFComponentsId { get; set; }
        public int intVendorProcessId { get; set; }
    }

    /// <summary>
    /// The operators are strings (vcrAdd_Opr, vcrEdit_Opr) beside DateTime stamps, as in
    /// ProductionProcess_Ent. intItem_Master_Id and intSizeID use the same names as StockChk_Ent.
    /// </summary>
    public class VendorProcess_Ent
    {
        public int intItem_Master_Id { get; set; }
        public int intVendorProcessId { get; set; }
        public int intProcessId { get; set; }
        public int intLedgerId { get; set; }
        public string vcrEdit_Opr { get; set; }
        public DateTime dtEdit_Date { get; set; }
        public int intSizeID { get; set; }
        public int intCompany_Id { get; set; }
        public string vcrAdd_Opr { get; set; }
        public DateTime dtAdd_Date { get; set; }
    }

    public class VendorProcess_Formula
    {
        public int intVendorProcessFormulaId { get; set; }
        public int intVendorProcessId { get; set; }
    }

    public class VendorProcess_Unit
    {
        public int intVendorProcessUnitId { get; set; }
        public int intVendorProcessId { get; set; }
    }
}
