using System;

namespace CRM.Entity
{
    public class AMCPaymentTerms
    {
    }

    public class Bank_Master
    {
    }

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
        public int bitOutWard { get; set; }
        public int bitReplace { get; set; }
    }

    public class DC_Return_Account_Drec
    {
    }

    public class DC_Return_Drec
    {
    }

    public class DC_Return_Main
    {
    }

    public class DC_Return_Search
    {
    }

    public class Deduction_Details
    {
    }

    public class Ent_DCRetProduct
    {
    }

    public class Ent_DrecAmountFoll
    {
    }

    public class Ent_FinalInvoice
    {
    }

    public class Ent_MstAmountFoll
    {
    }

    public class Ent_PaymentFollowGetBillDetails
    {
    }

    public class Ent_PaymentTerms
    {
    }

    public class Ent_SIProduct
    {
    }

    public class Ent_Sales_Allocation
    {
    }

    public class Ent_Sales_Allocation_drec
    {
    }

    public class Incentive_Details
    {
    }

    public class Incentive_Header
    {
    }

    public class Payment_Reference
    {
    }

    public class PersonalInformation
    {
    }

    public class Warehouse_Inward
    {
    }

    public class Warehouse_Inward_Product
    {
    }

    public class group_Details
    {
    }
}
