using System;

namespace CRM.Entity.CMS.Entity
{
    public class AMCQuotationMaster
    {
        public int intEnquiryId { get; set; }
        public int intQuotationId { get; set; }
    }

    public class AMCQuotationProductMaster
    {
    }

    public class AccountCashBankDrecPending
    {
    }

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
    }

    public class Customer
    {
    }

    public class DestinationEntity
    {
    }

    public class TaskMaster
    {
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
    }
}
