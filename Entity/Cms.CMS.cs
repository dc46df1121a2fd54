/*
 * Declares data holders in the nested namespace CRM.Entity.CMS.Entity, built only from public
 * auto-properties. Customer and DestinationEntity here reuse names that CRM.Entity also declares
 * with different properties. Code inside this namespace resolves those short names to these
 * classes first. A file that imports both namespaces must qualify the names to avoid an
 * ambiguous-reference error.
 */
using System;

namespace CRM.Entity.CMS.Entity
{
    /// <summary>
    /// dtQuotationDate is a DateTime here, whereas AMCQuotationSearchResult in CRM.Entity holds the
    /// same date as a string and has no intEnquiryId. Copying a value from one class to the other
    /// therefore needs an explicit format or parse step.
    /// </summary>
    public class AMCQuotationMaster
    {
        public int intEnquiryId { get; set; }
        public int intQuotationId { get; set; }
        public string vcrQuotationCode { get; set; }
        public DateTime dtQuotationDate { get; set; }
        public int intCustLedgerId { get; set; }
        public string vcrVendorName { get; set; }
        public string vcrCompanyName { get; set; }
        public int bitFinalizeForAMC { get; set; }
    }

    public class AMCQuotationProductMaster
    {
        public int intQuotationId { get; set; }
    }

    public class AccountCashBankDrecPending
    {
        public int intTaskId { get; set; }
    }

    /// <summary>
    /// FromDate and ToDate are plain strings, so no date parsing or range check happens here.
    /// Numeric filters such as Size and City are int and read as 0 when not set.
    /// </summary>
    public class CMSReportClass
    {
        public int EnquiryFor { get; set; }
        public string Clienttype { get; set; }
        public int EnquiryType { get; set; }
        public int UserId { get; set; }
        public string DealStage { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string ItemName { get; set; }
        public int Size { get; set; }
        public int BussinessType { get; set; }
        public string StreetName { get; set; }
        public int City { get; set; }
        public string Status { get; set; }
        public int Bit { get; set; }
        public string Decider { get; set; }
        public string vcrStatus { get; set; }
    }

    public class CompalintSearch
    {
        public string AMCCode { get; set; }
        public int CustomerId { get; set; }
    }

    public class Customer
    {
        public int EnquiryId { get; set; }
    }

    public class DestinationEntity
    {
        public int EnquiryId { get; set; }
    }

    public class TaskMaster
    {
        public int intTaskId { get; set; }
        public int intProjectId { get; set; }
    }

    public class TaskReport
    {
        public string ToDate { get; set; }
        public string Status { get; set; }
        public string EnquiryId { get; set; }
        public string CustomerId { get; set; }
        public int Bit { get; set; }
        public string Clienttype { get; set; }
        public int EnquiryType { get; set; }
        public int UserId { get; set; }
        public string FromDate { get; set; }
    }

    public class TaskallocationDetails
    {
        public int intAssignId { get; set; }
        public int intTaskId { get; set; }
    }
}
