/*
 * Declares plain data holders made only of public auto-properties, with no constructors, logic or
 * validation. Each class has the implicit public parameterless constructor and the read/write
 * properties that XmlSerializer needs, so an instance can be turned into XML text by
 * CommonMethod.GetXML. An array of one class, such as DC_Return_Drec[], can be serialized the same
 * way. Value-type properties start at 0, false or DateTime.MinValue and are written even when
 * never set, while a string property left null produces no element at all.
 */
using System;

namespace CRM.Entity
{
    public class AMCPaymentTerms
    {
        public int intAMCPaymentTermsId { get; set; }
        public DateTime dtDueDate { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
    }

    public class Bank_Master
    {
        public int intBankId { get; set; }
    }

    /// <summary>
    /// Carries DC return values under names without the type prefixes used in DC_Return_Main and
    /// DC_Return_Drec, so its XML element names differ from theirs even where the values
    /// correspond. RetQtyFourth and FinalProductTotal are double here, whereas the prefixed
    /// properties in DC_Return_Drec are decimal.
    /// </summary>
    public class DCReturnSearch
    {
        public int DC_Return_Drec_Id { get; set; }
        public string DC_Return_Code { get; set; }
        public string Sale_Order_No { get; set; }
        public string LedgerName { get; set; }
        public DateTime DCReturn_Date { get; set; }
        public double RetQtyFourth { get; set; }
        public string SizeName { get; set; }
        public string value { get; set; }
        public double FinalProductTotal { get; set; }
        /// <summary>
        /// bitOutWard and bitReplace are int here but bool in DC_Return_Drec. XmlSerializer
        /// therefore writes digits such as 0 or 1 for this class and true or false for that one.
        /// </summary>
        public int bitOutWard { get; set; }
        public int bitReplace { get; set; }
    }

    public class DC_Return_Account_Drec
    {
        public int intDC_Return_Acc_Drec_Id { get; set; }
        public int intDC_Return_Id { get; set; }
    }

    /// <summary>
    /// intDC_Return_Id has the same name and int type as in DC_Return_Main and
    /// DC_Return_Account_Drec, so XML built from these classes puts that value under the same
    /// element name. An id that is never assigned serializes as 0.
    /// </summary>
    public class DC_Return_Drec
    {
        public int intDC_Return_Drec_Id { get; set; }
        public int intDC_Return_Id { get; set; }
        public int intProductId { get; set; }
        public decimal numRetQtyFourth { get; set; }
        public string vcrSizeName { get; set; }
        public decimal numFinalProductTotal { get; set; }
        /// <summary>
        /// Both flags are bool, so an unset flag serializes as false and is never simply absent.
        /// </summary>
        public bool bitOutWard { get; set; }
        public bool bitReplace { get; set; }
    }

    /// <summary>
    /// DCReturn_Date is a DateTime, so a value that is never assigned stays DateTime.MinValue and
    /// is still written. Status and the two code strings are left out of GetXML output while they
    /// are null.
    /// </summary>
    public class DC_Return_Main
    {
        public int intDC_Return_Id { get; set; }
        public string vcrDC_Return_Code { get; set; }
        public string vcrSale_Order_No { get; set; }
        public int intConsignee_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public DateTime DCReturn_Date { get; set; }
        public string Status { get; set; }
    }

    public class DC_Return_Search
    {
        public string vcrDC_Return_Code { get; set; }
        public string vcrSale_Order_No { get; set; }
    }

    public class Deduction_Details
    {
        public int intDeductionDetailsId { get; set; }
        public int intIncentiveHeaderId { get; set; }
    }

    public class Ent_DCRetProduct
    {
        public int intDCRetProductId { get; set; }
        public int intFinalInvoiceId { get; set; }
    }

    /// <summary>
    /// The paid amount is decimal, so 12.50 keeps its scale and serializes as 12.50 rather than
    /// 12.5.
    /// </summary>
    public class Ent_DrecAmountFoll
    {
        public int intAmountFollDrecId { get; set; }
        public int intAmountFollId { get; set; }
        public DateTime dtPaymentDate { get; set; }
        public decimal numPaidAmount { get; set; }
    }

    public class Ent_FinalInvoice
    {
        public int intFinalInvoiceId { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
    }

    public class Ent_MstAmountFoll
    {
        public int intAmountFollId { get; set; }
        public int intBillId { get; set; }
        public string vcrBillNo { get; set; }
        public int intCompany_Id { get; set; }
        public string vcrInvType { get; set; }
        public decimal numTotalAmount { get; set; }
    }

    public class Ent_PaymentFollowGetBillDetails
    {
        public string vcrBillNo { get; set; }
    }

    public class Ent_PaymentTerms
    {
        public int intPaymentTermsId { get; set; }
    }

    public class Ent_SIProduct
    {
        public int intSIProductId { get; set; }
        public int intFinalInvoiceId { get; set; }
    }

    public class Ent_Sales_Allocation
    {
        public int intSalesAllocationId { get; set; }
    }

    public class Ent_Sales_Allocation_drec
    {
        public int intSalesAllocationDrecId { get; set; }
        public int intSalesAllocationId { get; set; }
    }

    public class Incentive_Details
    {
        public int intIncentiveDetailsId { get; set; }
        public int intIncentiveHeaderId { get; set; }
        public int intEmployeeId { get; set; }
        public decimal numIncentiveAmount { get; set; }
    }

    public class Incentive_Header
    {
        public int intIncentiveHeaderId { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public DateTime dtFromDate { get; set; }
        public DateTime dtToDate { get; set; }
    }

    public class Payment_Reference
    {
        public int intPaymentReferenceId { get; set; }
        public int intAmountFollId { get; set; }
    }

    public class PersonalInformation
    {
        public int intPersonId { get; set; }
    }

    public class Warehouse_Inward
    {
        public int intWarehouseInwardId { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
        public int intProjectID { get; set; }
        public int intCostCentreId { get; set; }
        public DateTime dtInwardDate { get; set; }
    }

    public class Warehouse_Inward_Product
    {
        public int intWarehouseInwardProductId { get; set; }
        public int intWarehouseInwardId { get; set; }
        public int intProductId { get; set; }
        public decimal numQuantity { get; set; }
    }

    /// <summary>
    /// XmlSerializer takes the root element name from the class name exactly as written, so an
    /// instance serializes under group_Details with its lower-case first letter.
    /// </summary>
    public class group_Details
    {
        public int intGroupDetailsId { get; set; }
        public int intIncentiveHeaderId { get; set; }
    }
}
