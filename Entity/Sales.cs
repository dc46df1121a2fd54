/*
 * Declares data holders made only of public auto-properties, with no logic. Several classes repeat
 * fields with changed types or names. Quotation keeps its date as DateTime and intTypeOfQuo as
 * int, while QuotationSearchResult keeps both as strings. Task and SearchResultTask differ in the
 * same way. Customer and DestinationEntity here have different properties from the classes of the
 * same names in CRM.Entity.CMS.Entity.
 */
using System;

namespace CRM.Entity
{
    public class CashBankDrecPending
    {
        public int intPendingId { get; set; }
        public int intTaskId { get; set; }
    }

    /// <summary>
    /// Holds intPersonId and intClientId, while CRM.Entity.CMS.Entity.Customer holds only an int
    /// EnquiryId. Code in namespace CRM.Entity resolves the short name Customer to this class.
    /// </summary>
    public class Customer
    {
        public int intPersonId { get; set; }
        public int intClientId { get; set; }
    }

    public class DestinationEntity
    {
        public int intDestinationId { get; set; }
        public int intClientId { get; set; }
    }

    public class EnquirySearch
    {
        public string CompanyName { get; set; }
    }

    public class Ent_IncentiveUser
    {
        public int intIncentiveUserId { get; set; }
        public int intSalesOrderId { get; set; }
    }

    public class Get_fileupload
    {
        public int intFileId { get; set; }
        public int intSalesOrderId { get; set; }
    }

    public class ItemParameterDetails
    {
        public int intParameterId { get; set; }
        public int intSalesOrderId { get; set; }
    }

    public class NewClientEntity
    {
        public int intClientId { get; set; }
    }

    /// <summary>
    /// SearchResult has fields with similar names but different spelling or case, such as FAX
    /// against Fax and vcrShortDesc against ShortDesc. It also holds as strings the dates that this
    /// class types as DateTime. XmlSerializer treats each spelling as a different element.
    /// </summary>
    public class NewLead
    {
        public int EnquiryId { get; set; }
        public int intClientId { get; set; }
        public string vcrEnquiryCode { get; set; }
        public string CompanyName { get; set; }
        public string vcrFullName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string City { get; set; }
        public string vcrShortDesc { get; set; }
        public DateTime dtEnquiryDate { get; set; }
        public DateTime dtFollowUpDate { get; set; }
        public int BitActiveForQuotation { get; set; }
        /// <summary>
        /// bitflag and BitActiveForQuotation are int rather than bool, so any int value is accepted
        /// and serialized as its digits. Nothing in the class limits them to 0 and 1.
        /// </summary>
        public int bitflag { get; set; }
        public string Country { get; set; }
        public string ProspectOrClient { get; set; }
        public string FAX { get; set; }
        public string CallType { get; set; }
        public string Status { get; set; }
        public string AnsStatus { get; set; }
    }

    public class Product
    {
        public int intProductId { get; set; }
        public int EnquiryId { get; set; }
        public string ItemName { get; set; }
        public int Size { get; set; }
    }

    public class Quatation_Expenses
    {
        public int intQuotationExpensesId { get; set; }
        public int intQuotationId { get; set; }
    }

    public class Quatation_Tax
    {
        public int intQuotationTaxId { get; set; }
        public int intQuotationId { get; set; }
    }

    /// <summary>
    /// numGrandTotal is a double, unlike the decimal amounts in Ent_DrecAmountFoll and
    /// Ent_MstAmountFoll. Values with binary fractions are therefore held approximately; for
    /// example, 0.1 + 0.2 gives 0.30000000000000004.
    /// </summary>
    public class Quotation
    {
        public int intQuotationId { get; set; }
        public int intEnquiryId { get; set; }
        public string vcrQuotationCode { get; set; }
        public DateTime dtQuotationDate { get; set; }
        public int intTypeOfQuo { get; set; }
        public double numGrandTotal { get; set; }
        /// <summary>
        /// The three level properties are independent ints, and the class keeps no order or range
        /// among them.
        /// </summary>
        public int intQuotationFirstLevel { get; set; }
        public int intQuotationSecondLevel { get; set; }
        public int intQuotationThirdLevel { get; set; }
    }

    public class QuotationProduct
    {
        public int intQuotationProductId { get; set; }
        public int intQuotationId { get; set; }
    }

    public class QuotationSearch
    {
        public int intEnquiryId { get; set; }
    }

    public class QuotationSearchResult
    {
        public int intQuotationId { get; set; }
        public int intEnquiryId { get; set; }
        public string vcrEnquiryCode { get; set; }
        public string dtQuotationDate { get; set; }
        public string vcrQuotationCode { get; set; }
        public string intTypeOfQuo { get; set; }
        public double numGrandTotal { get; set; }
        public int intQuotationFirstLevel { get; set; }
        public int intQuotationSecondLevel { get; set; }
        public int intQuotationThirdLevel { get; set; }
        public string vcrCompanyName { get; set; }
    }

    /// <summary>
    /// FromDate and ToDate stay strings and are not parsed or checked here. Int filters that are
    /// never set, such as ItemId or SizeId, read as 0.
    /// </summary>
    public class SOSearch
    {
        public int CustomerId { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public int SOStatus { get; set; }
        public string Approval { get; set; }
        public int ReportingId { get; set; }
        public int ExpiryDays { get; set; }
        public int ItemId { get; set; }
        public int SizeId { get; set; }
        public int intCompanyID { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
    }

    /// <summary>
    /// SOStatus is an int, as in SOSearch. PendingApproveStatus is a string, while SOSearch names
    /// its related string Approval, so the two classes write that value under different element
    /// names.
    /// </summary>
    public class SalesOrder
    {
        public int intSalesOrderId { get; set; }
        public DateTime dtSalesOrderDate { get; set; }
        public int intConsignee_Id { get; set; }
        public int SOStatus { get; set; }
        public string PendingApproveStatus { get; set; }
        public int intUserId { get; set; }
        public int ExpiryDays { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
    }

    public class SalesOrderAddDrec_New
    {
        public int intSalesOrderAddDrecId { get; set; }
        public int intSalesOrderId { get; set; }
    }

    public class SalesOrderDrec
    {
        public int intSalesOrderDrecId { get; set; }
        public int intSalesOrderId { get; set; }
        public int intItemId { get; set; }
        public int intSizeId { get; set; }
    }

    public class SearchResult
    {
        public string EnquiryCode { get; set; }
        public int EnquiryId { get; set; }
        public string CompanyName { get; set; }
        public string FirstName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string CityName { get; set; }
        public string ShortDesc { get; set; }
        public string EnquiryDate { get; set; }
        public string FollowUpDate { get; set; }
        public int BitActiveForQuotation { get; set; }
        public int bitflag { get; set; }
        public string Country { get; set; }
        public string ProspectOrClient { get; set; }
        public string Fax { get; set; }
        public string vcrDealStage { get; set; }
        public string vcrStatus { get; set; }
        public string AnsStatus { get; set; }
    }

    /// <summary>
    /// Holds fields named like Task's, with vcr prefixes on the subject, related-to and customer
    /// name. dtDueDate, dtReminderDate and dtCreateDate are strings here instead of DateTime.
    /// intAssignId, intProjectId, intAssignById and vcrCreated have no counterpart in this class.
    /// </summary>
    public class SearchResultTask
    {
        public int intTaskId { get; set; }
        public string vcrSubject { get; set; }
        public string vcrRelatedTo { get; set; }
        public string vcrCustomerName { get; set; }
        public string dtDueDate { get; set; }
        public string dtReminderDate { get; set; }
        public double numAmount { get; set; }
        public string dtCreateDate { get; set; }
    }

    public class Task
    {
        public int intTaskId { get; set; }
        public int intAssignId { get; set; }
        public int intProjectId { get; set; }
        public int intAssignById { get; set; }
        public string vcrCreated { get; set; }
        public string Subject { get; set; }
        public string RelatedTo { get; set; }
        public string CustomerName { get; set; }
        public DateTime dtDueDate { get; set; }
        public DateTime dtReminderDate { get; set; }
        public double numAmount { get; set; }
        public DateTime dtCreateDate { get; set; }
    }
}
