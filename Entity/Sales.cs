using System;

namespace CRM.Entity
{
    public class CashBankDrecPending
    {
    }

    public class Customer
    {
    }

    public class DestinationEntity
    {
    }

    public class EnquirySearch
    {
    }

    public class Ent_IncentiveUser
    {
    }

    public class Get_fileupload
    {
    }

    public class ItemParameterDetails
    {
    }

    public class NewClientEntity
    {
    }

    public class NewLead
    {
        public int EnquiryId { get; set; }
    }

    public class Product
    {
        public string ItemName { get; set; }
        public int Size { get; set; }
    }

    public class Quatation_Expenses
    {
    }

    public class Quatation_Tax
    {
    }

    public class Quotation
    {
        public int intQuotationId { get; set; }
    }

    public class QuotationProduct
    {
    }

    public class QuotationSearch
    {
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

    public class SalesOrder
    {
    }

    public class SalesOrderAddDrec_New
    {
    }

    public class SalesOrderDrec
    {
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
    }
}
