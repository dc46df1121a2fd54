/*
 * Exercises the CMS data-access classes against a live database: enquiries, tasks, quotations,
 * services, complaints, warranties, AMC invoices and service-man allotments. Private helpers seed
 * rows through the classes under test and read ids back with plain SQL. Most write methods report
 * through three ref values held in fields, which Ok or Failed inspect right after each call. The
 * last three tests cover what happens when the database is offline and when arguments are null.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using CRM.Common;
using CRM.Dal.CMS.Dal;
using CRM.Entity;
using CRM.Entity.CMS.Entity;
using Xunit;
using CmsCustomer = CRM.Entity.CMS.Entity.Customer;
using CmsDestination = CRM.Entity.CMS.Entity.DestinationEntity;
using CmsQuotation = CRM.Dal.CMS.Dal.DLQuotation;
using FinalQtn = CRM.Dal.DLAMCQuotaionFinalizeSearch;
using Services = CRM.Dal.CMS.Dal.DL_AllotedServiceSearch;

namespace CRM.Dal.Tests.Cms;

public class CmsTests
{
    /// <summary>
    /// These are shared outputs for every write call: r is the result code, a the affected count or
    /// new id, and e the message. Each call overwrites them, so they must be checked before the
    /// next write.
    /// </summary>
    private int r, a;
    private string e;

    public CmsTests()
    {
        // In C# the pattern "cms\\_%" reaches SQL as cms\_%. The escaped underscore is literal, so
        // every table whose name starts with "cms_" is emptied before each test. crm_ tables are
        // not cleared, so a test that uses them must reset its own rows.
        foreach (DataRow t in Db.Rows("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME LIKE 'cms\\_%'").Rows)
            Db.Exec("DELETE FROM " + t[0]);
    }

    private static int Int(string sql) => Convert.ToInt32(Db.Scalar(sql));
    /// <summary>
    /// Returns the column as ints in row order, so the tests can compare ordered arrays directly.
    /// </summary>
    private static int[] Col(DataTable t, string c) => t.Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[c])).ToArray();
    /// <summary>
    /// Builds n default objects, for calls where only the number of child rows matters.
    /// </summary>
    private static T[] Many<T>(int n) where T : new() => Enumerable.Range(0, n).Select(i => new T()).ToArray();

    private static int[] Report(CMSReportClass c) => Col(CMSReportDal.SearchEnquiryCMS(c).Tables[0], "EnquiryId");
    private static int[] Tasks(TaskReport t) => Col(CMSReportDal.SearchTask(t).Tables[0], "EnquiryId");
    /// <summary>
    /// Fails unless the table holds exactly one row, then returns that row.
    /// </summary>
    private static DataRow One(DataTable t) => Assert.Single(t.Rows.Cast<DataRow>());
    private static void Nre(Action act) => Assert.Throws<NullReferenceException>(act);

    /// <summary>
    /// A successful write leaves code 0 and an empty message.
    /// </summary>
    private void Ok() { Assert.Equal(0, r); Assert.Equal("", e); }

    /// <summary>
    /// e1 is Open: Pump, city 7, dated 2026-03-05, customer 11. e2 has the given status: Valve,
    /// city 8, dated 2026-04-05, customer 12. Both also carry a Belt of size 5.
    /// </summary>
    private (int, int) TwoEnquiries(string secondStatus) =>
        (AddEnquiry("Open", "Pump", 7, "2026-03-05", 11), AddEnquiry(secondStatus, "Valve", 8, "2026-04-05", 12));

    private int AddEnquiry(string status, string item, int city, string date, int customer)
    {
        // The static decider is set before every add, and EnquiryIsAddedModifiedAndDeleted reads
        // "CMS" back from the stored row.
        CONSTANTVALUE.Decider = "CMS";
        DLNewEnquiry.AddRecord(new NewEnquiry { Status = status, dtEnquiryDate = DateTime.Parse(date), CustomerId = customer, EnquiryType = 2 },
            new[] { new Product { ItemName = item, Size = 10 }, new Product { ItemName = "Belt", Size = 5 } },
            new newClientEntity { Clienttype = "Corporate", City = city, StreetName = "Main" },
            Many<CmsDestination>(2), new CmsCustomer(), ref r, ref a, ref e);
        Ok();
        Assert.True(a > 0);
        // The test only requires a to be positive, so the new id is read as the highest EnquiryId.
        return Int("SELECT MAX(EnquiryId) FROM cms_enquiry");
    }

    private void AddTask(int project, int pending)
    {
        // Each pending entry becomes one child row of the task, and the test below counts those
        // rows.
        CMSdlTask.AddRecord(new TaskMaster { intProjectId = project }, Many<AccountCashBankDrecPending>(pending),
            new TaskallocationDetails(), ref r, ref a, ref e);
        Ok();
    }

    private int AddQuotation(int enquiry, string code, int ledger, int final, int lines)
    {
        // Unlike the other adds, AddRecord returns the new quotation id directly.
        int id = CmsQuotation.AddRecord(new AMCQuotationMaster { intEnquiryId = enquiry, vcrQuotationCode = code,
            dtQuotationDate = new DateTime(2026, 2, 3), intCustLedgerId = ledger, vcrVendorName = "V" + code,
            vcrCompanyName = "C" + code, bitFinalizeForAMC = final }, Many<AMCQuotationProductMaster>(lines), ref r, ref a, ref e);
        Ok();
        return id;
    }

    /// <summary>
    /// The returned status string is "Inserted" for a new record, "Updated" when intServRec_ID
    /// names an existing one, and "Failed" offline.
    /// </summary>
    private string SaveService(Ent_InsertUpdateForService service, Ent_IU_ForServiceProduct[] products, int serviceMan) =>
        Services.AddServiceRecords(service, products, new Ent_IU_ForServiceCustFeedback(),
            new Ent_IU_ForServicePerson { SM_Id = serviceMan }, Many<Ent_IU_ForServiceOutwardProduct>(1), ref r, ref a, ref e);

    private int AddService(string serviceId, int serviceMan, int products)
    {
        string result = SaveService(new Ent_InsertUpdateForService { vcrServiceID = serviceId, intReason = 2, value = "Breakdown",
            intCallStatus = 1, dtDate = new DateTime(2026, 5, 1), intLedgerID = 70, vcrLedgerName = "Acme" }, Many<Ent_IU_ForServiceProduct>(products), serviceMan);
        Ok();
        Assert.Equal("Inserted", result);
        return Int("SELECT MAX(intServRec_ID) FROM cms_service");
    }

    private int AddWarranty(string code, int invoice, int customer, int daysLeft, int company = 1)
    {
        // The end date is today plus daysLeft, so a negative value gives an AMC that has already
        // ended. Company, year, location and project (1, 2, 3, 4) are the filters View_AMC uses.
        dlSM_DC.Add_Warranty(new CreateWarranty { AMCCode = code, BillNo = "B" + code, InvoiceId = invoice, CustomerId = customer,
            CompanyName = "Co" + code, Mobile1 = "98", servicetype = "Onsite", dtAMCStartDate = DateTime.Today.AddYears(-1),
            dtAMCEndDate = DateTime.Today.AddDays(daysLeft), WarrantyExpiry = new DateTime(2027, 1, 31), intCompany_Id = company,
            intCompany_Accounting_Year_ID = 2, intLocation_ID = 3, intProjectID = 4 }, ref r, ref a, ref e);
        Ok();
        return Int("SELECT MAX(AMCId) FROM cms_amc");
    }

    private void Invoice(int id, int products, int accounts, string op = "I")
    {
        // "I" goes through InsertRecord. Any other operation, such as "D" to delete, goes through
        // DBOperation.
        if (op == "I") DLAMCInvoice.InsertRecord(new Enty_AMC_Invoice { InvoiceId = id }, Many<Enty_AMC_Invoice_Product>(products), Many<Enty_AMC_Invoice_Account>(accounts), ref r, ref a, ref e);
        else DLAMCInvoice.DBOperation(op, new Enty_AMC_Invoice { InvoiceId = id }, Many<Enty_AMC_Invoice_Product>(products), Many<Enty_AMC_Invoice_Account>(accounts), ref r, ref a, ref e);
    }

    private void Allot(int dc, bool viaNew, params int[] serviceMen)
    {
        // Each service man becomes one Open allotment on the same DC. viaNew chooses AddRecordNew
        // instead of AddRecord.
        AllotedSMToDC[] allotted = serviceMen.Select(m => new AllotedSMToDC { SM_Id = m, vcrDCStatus = "Open" }).ToArray();
        if (viaNew) dlSM_DC.AddRecordNew(new UnAllotSMForDC { intDCId = dc }, allotted, ref r, ref a, ref e);
        else dlSM_DC.AddRecord(new UnAllotSMForDC { intDCId = dc }, allotted, ref r, ref a, ref e);
        Ok();
        Assert.True(a > 0);
    }

    [Fact]
    public void EnquiryReportFiltersByItsCriteria()
    {
        var (e1, e2) = TwoEnquiries("Closed");
        // Criteria combine. Valve with size 10 matches only e2. City 7, Open, Corporate within
        // 2026-03-01..05 matches e1. Moving ToDate to 03-04 drops e1, dated 03-05, so the range
        // ends on ToDate.
        Assert.Equal(new[] { e1, e2 }, Report(new CMSReportClass { Decider = "CMS" }));
        Assert.Equal(new[] { e2 }, Report(new CMSReportClass { ItemName = "Valve", Size = 10 }));
        var cs = new CMSReportClass { City = 7, Status = "Open", FromDate = "2026-03-01", ToDate = "2026-03-05", Clienttype = "Corporate" };
        Assert.Equal(new[] { e1 }, Report(cs));
        cs.ToDate = "2026-03-04";
        Assert.Empty(CMSReportDal.SearchEnquiryCMS(cs).Tables[0].Rows);
    }

    [Fact]
    public void TaskReportFiltersEnquiriesByIdCustomerAndDate()
    {
        var (e1, e2) = TwoEnquiries("Open");
        // EnquiryId "0" means no id filter, so with Status Open both enquiries return. Customer 11
        // picks e1, and FromDate 2026-04-01 picks e2.
        Assert.Equal(new[] { e1, e2 }, Tasks(new TaskReport { EnquiryId = "0", Status = "Open" }));
        Assert.Equal(new[] { e2 }, Tasks(new TaskReport { EnquiryId = e2.ToString() }));
        Assert.Equal(new[] { e1 }, Tasks(new TaskReport { CustomerId = "11", EnquiryType = 2 }));
        Assert.Equal(new[] { e2 }, Tasks(new TaskReport { FromDate = "2026-04-01" }));
    }

    [Fact]
    public void TaskAssignmentIsAddedLoadedModifiedAndDeleted()
    {
        AddTask(5, 2);
        AddTask(5, 1);
        int t1 = Int("SELECT MIN(intTaskId) FROM cms_task"), assign = Int($"SELECT intAssignId FROM cms_task_allocation WHERE intTaskId = {t1}");
        DataSet ds = CMSdlTask.GetTask(t1, assign, 5);
        Assert.Equal(new[] { assign }, Col(ds.Tables[0], "intAssignId"));
        // The first task had two pending rows, both listed for t1. The assignment appears only
        // while the project id matches: 5 before the change, 7 after.
        Assert.Equal(new[] { t1, t1 }, Col(ds.Tables[1], "intTaskId"));
        CMSdlTask.ModifyRecord(new TaskMaster { intTaskId = t1, intProjectId = 7 }, Many<AccountCashBankDrecPending>(1),
            new TaskallocationDetails { intAssignId = assign }, ref r, ref a, ref e);
        Ok();
        Assert.Empty(CMSdlTask.GetTask(t1, assign, 5).Tables[0].Rows);
        // ModifyRecord replaces the task's pending rows: two before, one after.
        Assert.Single(CMSdlTask.GetTask(t1, assign, 7).Tables[1].Rows);
        CMSdlTask.DeleteRecord(new TaskMaster { intTaskId = t1 }, new AccountCashBankDrecPending[0], new TaskallocationDetails(), ref r, ref a, ref e);
        Ok();
        Assert.Equal(3, a); // the rows of all three deletes
        // The second task survives, and no pending rows remain for t1: 1 + 0.
        Assert.Equal(1, Int("SELECT COUNT(*) FROM cms_task") + Int($"SELECT COUNT(*) FROM cms_task_pending WHERE intTaskId = {t1}"));
    }

    [Fact]
    public void EnquiryIsAddedModifiedAndDeleted()
    {
        var (e1, e2) = TwoEnquiries("Open");
        Assert.Equal("CMS", Db.Scalar($"SELECT Decider FROM cms_enquiry WHERE EnquiryId = {e1}"));
        DLNewEnquiry.ModifyRecord(new NewEnquiry { EnquiryId = e1, Status = "Won" }, new[] { new Product { ItemName = "Motor" } },
            new newClientEntity(), new CmsDestination[0], new CmsCustomer(), ref r, ref a, ref e);
        Ok();
        Assert.Equal("Won", Db.Scalar($"SELECT Status FROM cms_enquiry WHERE EnquiryId = {e1}"));
        // ModifyRecord replaces the product list: Pump and Belt are gone and only Motor is left.
        Assert.Equal("Motor", Db.Scalar($"SELECT GROUP_CONCAT(ItemName) FROM cms_enquiry_product WHERE EnquiryId = {e1}"));
        DLNewEnquiry.DeleteRecord(new NewEnquiry { EnquiryId = e1 }, new Product[0], new newClientEntity(), new CmsDestination[0], new CmsCustomer(), ref r, ref a, ref e);
        Ok();
        Assert.Equal(4, a); // master, product, client and person rows
        // Deleting e1 removes its product and person rows, leaving only e2's.
        Assert.Equal(new[] { e2 }, Col(Db.Rows("SELECT EnquiryId FROM cms_enquiry_product UNION SELECT EnquiryId FROM cms_enquiry_person"), "EnquiryId"));
    }

    [Fact]
    public void EnquiryLoadsByIdOrAllForZero()
    {
        var (e1, e2) = TwoEnquiries("Lost");
        DataSet ds = DLNewEnquiry.GetNewClient(e2);
        // The five tables for one enquiry are the master, the products in insert order (Valve,
        // Belt), the client row with city 8, two rows for e2, and one more row for e2.
        Assert.Equal(5, ds.Tables.Count);
        Assert.Equal("Lost", One(ds.Tables[0])["Status"]);
        Assert.Equal(new[] { "Valve", "Belt" }, ds.Tables[1].Rows.Cast<DataRow>().Select(x => x["ItemName"]));
        Assert.Equal(new[] { 8 }, Col(ds.Tables[2], "City"));
        Assert.Equal(new[] { e2, e2 }, Col(ds.Tables[3], "EnquiryId"));
        Assert.Equal(new[] { e2 }, Col(ds.Tables[4], "EnquiryId"));
        // Called with no id, GetNewClient lists every enquiry.
        Assert.Equal(new[] { e1, e2 }, Col(DLNewEnquiry.GetNewClient().Tables[0], "EnquiryId"));
    }

    [Fact]
    public void LedgerClientDetailsComeFromTheCustomersWarranties()
    {
        var (w1, w2) = (AddWarranty("A1", 31, 20, 10), AddWarranty("A2", 32, 21, 10));
        // 0 disables a filter: customer 21 alone gives w2, and AMC w1 alone gives w1. Both
        // together give nothing, since w1 belongs to customer 20.
        DataTable t = DLNewEnquiry.GetLedgerClient(21, 0).Tables[0];
        Assert.Equal(new[] { w2 }, Col(t, "AMCId"));
        Assert.Equal("CoA2", t.Rows[0]["CompanyName"]);
        Assert.Equal(new[] { w1 }, Col(DLNewEnquiry.GetLedgerClient(0, w1).Tables[0], "AMCId"));
        Assert.Empty(DLNewEnquiry.GetLedgerClient(21, w1).Tables[0].Rows);
    }

    [Fact]
    public void AmcQuotationIsAddedLoadedModifiedAndDeletedAnsweringItsId()
    {
        int q1 = AddQuotation(40, "Q1", 50, 0, 2);
        int q2 = AddQuotation(41, "Q2", 50, 0, 1);
        DataSet ds = CmsQuotation.GetQuotationByQtnId(q1);
        Assert.Equal("Q1", One(ds.Tables[0])["vcrQuotationCode"]);
        Assert.Equal(new[] { q1, q1 }, Col(ds.Tables[1], "intQuotationId"));
        // ModifyRecord and DeleteRecord answer the quotation id. Modify also replaces the product
        // lines: two before, three after.
        Assert.Equal(q1, CmsQuotation.ModifyRecord(new AMCQuotationMaster { intQuotationId = q1, vcrQuotationCode = "Q1b" },
            Many<AMCQuotationProductMaster>(3), ref r, ref a, ref e));
        Ok();
        ds = CmsQuotation.GetQuotationByQtnId(q1);
        Assert.Equal(("Q1b", 3), (ds.Tables[0].Rows[0]["vcrQuotationCode"], ds.Tables[1].Rows.Count));
        Assert.Equal(q2, CmsQuotation.DeleteRecord(new AMCQuotationMaster { intQuotationId = q2 }, new AMCQuotationProductMaster[0], ref r, ref a, ref e));
        Ok();
        Assert.Equal(new[] { q1 }, Col(Db.Rows("SELECT intQuotationId FROM cms_qtn UNION SELECT intQuotationId FROM cms_qtn_product"), "intQuotationId"));
    }

    [Fact]
    public void QuotationProductsLoadByEnquiryOrAllForZero()
    {
        int q1 = AddQuotation(40, "Q1", 50, 0, 2);
        int q2 = AddQuotation(41, "Q2", 50, 0, 1);
        Assert.Equal(new[] { q2 }, Col(CmsQuotation.GetQuotation(41).Tables[0], "intQuotationId"));
        // The CRM enquiry details are that enquiry's products, not the CMS quotation lines.
        Db.Exec("DELETE FROM crm_enquiry_product WHERE EnquiryId = 40; INSERT INTO crm_enquiry_product (EnquiryId, ItemName) VALUES (40, 'Pump')");
        Assert.Equal("Pump", One(CmsQuotation.GetEnquiryDetailsCRM(40).Tables[0])["ItemName"]);
        // With no argument there is one row per product line: q1's two lines and q2's one give 40,
        // 40, 41.
        Assert.Equal(new[] { 40, 40, 41 }, Col(CmsQuotation.GetQuotation().Tables[0], "intEnquiryId"));
    }

    [Fact]
    public void ServicesAllottedToAServicePersonAreSearched()
    {
        AddService("S1", 5, 1);
        int s2 = AddService("S2", 6, 1);
        // Only the service allotted to service man 6 matches, and every mapped field is checked.
        var found = Services.SearchResult(new Ent_Alloted_ServiceSearch { SM_Id = 6 }).Single();
        Assert.Equal((s2, "S2", 2, "Breakdown", 1, 70, "Acme"), (found.intServRec_ID, found.vcrServiceID, found.intReason,
            found.value, found.intCallStatus, found.intLedgerID, found.vcrLedgerName));
        Assert.Equal(new DateTime(2026, 5, 1), DateTime.Parse(found.dtDate));
        Assert.Equal(2, Services.SearchResult(new Ent_Alloted_ServiceSearch()).Count);
        Db.Exec($"UPDATE cms_service SET intReason = NULL WHERE intServRec_ID = {s2}");
        // One NULL reason makes the whole search return null rather than a shorter list.
        Assert.Null(Services.SearchResult(new Ent_Alloted_ServiceSearch()));
    }

    [Fact]
    public void ServiceLoadsForBindingWithItsDetails()
    {
        int s1 = AddService("S1", 5, 2);
        AddService("S2", 6, 1);
        // Tables 1 and 3 hold s1's two products and its service man 5.
        DataSet ds = Services.GetServiceByServiceID(s1);
        Assert.Equal("S1", One(ds.Tables[0])["vcrServiceID"]);
        Assert.Equal(new[] { s1, s1 }, Col(ds.Tables[1], "intServRec_ID"));
        Assert.Single(ds.Tables[2].Rows);
        Assert.Equal(new[] { 5 }, Col(ds.Tables[3], "SM_Id"));
        Assert.Single(ds.Tables[4].Rows);
    }

    [Fact]
    public void ServiceRecordIsInsertedThenUpdatedByTheProcedure()
    {
        int s1 = AddService("S1", 5, 2);
        AddService("S2", 6, 1);
        dlSM_DC.Update_SM_Details(s1, "Call back", new DateTime(2026, 6, 1), ref r, ref a, ref e);
        // Saving with an existing id updates it in place. It replaces the products (two become
        // one) and the service man (5 becomes 8), and the comment set by Update_SM_Details
        // survives.
        string result = SaveService(new Ent_InsertUpdateForService { intServRec_ID = s1, vcrServiceID = "S1b" }, Many<Ent_IU_ForServiceProduct>(1), 8);
        Ok();
        Assert.Equal("Updated", result);
        DataRow row = Db.Rows($"SELECT * FROM cms_service WHERE intServRec_ID = {s1}").Rows[0];
        Assert.Equal(("S1b", "Call back"), (row["vcrServiceID"], row["vcrAllotedComments"]));
        Assert.Equal(1, Int($"SELECT COUNT(*) FROM cms_service_product WHERE intServRec_ID = {s1}"));
        Assert.Equal(8, Int($"SELECT SM_Id FROM cms_service_person WHERE intServRec_ID = {s1}"));
    }

    [Fact]
    public void ServiceManDetailsAreUpdatedAfterAllotment()
    {
        int s1 = AddService("S1", 5, 1);
        AddService("S2", 5, 1);
        dlSM_DC.Update_SM_Details(s1, "Call back", new DateTime(2026, 6, 1), ref r, ref a, ref e);
        Ok();
        Assert.Equal(1, a);
        var found = Services.SearchResult(new Ent_Alloted_ServiceSearch { SM_Id = 5 });
        // Results follow the service order. A service never updated shows an empty comment, not
        // null.
        Assert.Equal(new[] { "Call back", "" }, found.Select(x => x.vcrAllotedComments));
        Assert.Equal(new DateTime(2026, 6, 1), DateTime.Parse(found[0].dtFollowUpDate));
    }

    [Fact]
    public void ComplaintIsAddedModifiedDeletedAndLoaded()
    {
        DLCompaint.AddRecord(new ComplaintDetails { AMCId = 3 }, ref r, ref a, ref e);
        Ok();
        Assert.True(a > 0);
        DLCompaint.AddRecord(new ComplaintDetails { AMCId = 4 }, ref r, ref a, ref e);
        int c1 = Int("SELECT MIN(intComplaintId) FROM cms_complaint"), c2 = Int("SELECT MAX(intComplaintId) FROM cms_complaint");
        // GetTask looks up a complaint by its complaint id.
        Assert.Equal(new[] { 4 }, Col(DLCompaint.GetTask(c2).Tables[0], "AMCId"));
        DLCompaint.ModifyRecord(new ComplaintDetails { intComplaintId = c1, AMCId = 5 }, ref r, ref a, ref e);
        Ok();
        Assert.Equal(new[] { 5 }, Col(DLCompaint.GetTask(c1).Tables[0], "AMCId"));
        DLCompaint.DeleteRecord(new ComplaintDetails { intComplaintId = c2 }, ref r, ref a, ref e);
        Ok();
        Assert.Equal(1, a);
        Assert.Empty(DLCompaint.GetTask(c2).Tables[0].Rows);
    }

    [Fact]
    public void AmcComplaintsListTheComplaintsOnStoredAmcs()
    {
        int w1 = AddWarranty("A1", 31, 20, 10);
        DLCompaint.AddRecord(new ComplaintDetails { AMCId = w1 }, ref r, ref a, ref e);
        DLCompaint.AddRecord(new ComplaintDetails { AMCId = w1 + 100 }, ref r, ref a, ref e);
        DataTable t = dlSM_DC.View_AMC_Complaint().Tables[0];
        // Only the complaint whose AMCId matches a stored warranty is listed; w1 + 100 has none.
        Assert.Equal(new[] { w1 }, Col(t, "AMCId"));
        Assert.Equal("A1", t.Rows[0]["AMCCode"]);
    }

    [Fact]
    public void WarrantiesAreAddedAndLoadByAmcIdOrInvoiceId()
    {
        var (w1, w2) = (AddWarranty("A1", 31, 20, 10), AddWarranty("A2", 32, 21, 10));
        DataTable t = SearchCompalint.GetAMCByAMCId(w2).Tables[0];
        Assert.Equal(("A2", 32, 21, new DateTime(2027, 1, 31)), (t.Rows[0]["AMCCode"], t.Rows[0]["InvoiceId"], t.Rows[0]["CustomerId"], t.Rows[0]["WarrantyExpiry"]));
        Assert.Equal(new[] { w1 }, Col(SearchCompalint.GetAMCByInvoiceId(31).Tables[0], "AMCId"));
        // This lookup is by invoice number, so passing w2's AMC id finds nothing.
        Assert.Empty(SearchCompalint.GetAMCByInvoiceId(w2).Tables[0].Rows);
    }

    [Fact]
    public void ComplaintSearchFindsWarrantiesByCodeAndCustomer()
    {
        var (w1, w2) = (AddWarranty("A1", 31, 20, 10), AddWarranty("A2", 32, 21, 10));
        var found = SearchCompalint.SearchRecord(new CompalintSearch { CustomerId = 21 }).Single();
        Assert.Equal((w2, 32, "A2", "BA2", "CoA2", "98", "Onsite", 21), (found.AMCId, found.InvoiceId, found.AMCCode, found.BillNo,
            found.CompanyName, found.Mobile1, found.servicetype, found.CustomerId));
        Assert.Equal(new DateTime(2027, 1, 31), found.WarrantyExpiry);
        Assert.Equal(DateTime.Today.AddDays(10), DateTime.Parse(found.dtAMCEndDate));
        // A warranty with no expiry date is still found.
        Db.Exec("UPDATE cms_amc SET WarrantyExpiry = NULL WHERE AMCId = " + w1);
        found = SearchCompalint.SearchRecord(new CompalintSearch { AMCCode = "A1" }).Single();
        // A NULL expiry is read as DateTime.MinValue.
        Assert.Equal((w1, DateTime.MinValue), (found.AMCId, found.WarrantyExpiry));
        Assert.Equal(2, SearchCompalint.SearchRecord(new CompalintSearch()).Count);
    }

    [Fact]
    public void ExpiringAmcsAreListedSoonestFirst()
    {
        int w1 = AddWarranty("A1", 31, 20, 10);
        int w2 = AddWarranty("A2", 32, 21, 5);
        AddWarranty("A3", 33, 21, -1);
        AddWarranty("A4", 34, 21, 3, company: 9);
        // Of the four AMCs, A3 ended yesterday and A4 belongs to company 9, so both are left out.
        // The rest sort by end date: w2 (5 days), then w1 (10 days).
        Assert.Equal(new[] { w2, w1 }, Col(dlAmcUA.View_AMC(1, 2, 3, 4).Tables[0], "AMCId"));
    }

    [Fact]
    public void AmcInvoiceIsStoredWithItsLines()
    {
        Invoice(0, 2, 1);
        Ok();
        Assert.True(a > 0);
        Invoice(0, 1, 2);
        int i2 = Int("SELECT MAX(InvoiceId) FROM cms_amc_invoice");
        // Ids are consecutive. The first invoice holds two products and one account, the second
        // one product and two accounts.
        Assert.Equal(new[] { i2 - 1, i2 - 1, i2 }, Col(Db.Rows("SELECT InvoiceId FROM cms_amc_invoice_product ORDER BY 1"), "InvoiceId"));
        Assert.Equal(new[] { i2 - 1, i2, i2 }, Col(Db.Rows("SELECT InvoiceId FROM cms_amc_invoice_account ORDER BY 1"), "InvoiceId"));
        Invoice(i2, 0, 0, "D");
        Ok();
        // Deleting the second invoice removes its three lines, leaving the first invoice's 2 + 1.
        Assert.Equal(3, Int("SELECT COUNT(*) FROM cms_amc_invoice_product") + Int("SELECT COUNT(*) FROM cms_amc_invoice_account"));
    }

    [Fact]
    public void FinalizedAmcQuotationsAreSearched()
    {
        int q1 = AddQuotation(40, "Q1", 50, 1, 1);
        AddQuotation(41, "Q2", 50, 0, 1);
        int q3 = AddQuotation(42, "Q3", 60, 1, 1);
        var all = FinalQtn.SearchRecord(new AMCFinalizeQuotaionSearch());
        // Only quotations with bitFinalizeForAMC = 1 are listed. Q2 is not finalized, so searching
        // for its code finds nothing.
        Assert.Equal(new[] { q1, q3 }, all.Select(x => x.intQuotationId));
        Assert.Equal(("Q3", 60, "VQ3", "CQ3", 1), (all[1].vcrQuotationCode, all[1].intCustLedgerId, all[1].vcrVendorName, all[1].vcrCompanyName, all[1].bitFinalizeForAMC));
        Assert.Equal(new DateTime(2026, 2, 3), DateTime.Parse(all[1].dtQuotationDate));
        Assert.Equal(q1, FinalQtn.SearchRecord(new AMCFinalizeQuotaionSearch { intCustLedgerId = 50 }).Single().intQuotationId);
        Assert.Empty(FinalQtn.SearchRecord(new AMCFinalizeQuotaionSearch { vcrQuotationCode = "Q2" }));
    }

    [Fact]
    public void QuotationsAreBoundAndLoadedForAnAmcInvoice()
    {
        int q1 = AddQuotation(40, "Q1", 50, 1, 1);
        int q2 = AddQuotation(41, "Q2", 51, 0, 1);
        // Binding for an invoice lists quotations whether finalized or not.
        Assert.Equal(new[] { q1, q2 }, FinalQtn.BindAMCQuotationForInv(new AMCParameterForBindQuotatnForInvoice()).Select(x => x.intQuotationID));
        var one = FinalQtn.BindAMCQuotationForInv(new AMCParameterForBindQuotatnForInvoice { QuotationID = q2 }).Single();
        Assert.Equal((q2, "Q2", 41, 51, "VQ2"), (one.intQuotationID, one.vcrQuotationCode, one.intEnquiryID, one.intCustLedgerID, one.vcrVendorName));
        DataSet ds = FinalQtn.GetQuotationByQtnId(q2);
        Assert.Equal(new[] { q2 }, Col(ds.Tables[0], "intQuotationID"));
        Assert.Single(ds.Tables[1].Rows);
    }

    [Fact]
    public void ServiceMenAreAllottedToDcsAndViewedPerServiceMan()
    {
        Allot(9, false, 1, 2);
        Allot(10, true, 1);
        // Allotments made by AddRecord and AddRecordNew are both listed: service man 1 has DCs 9
        // and 10, and man 2 has only 9.
        Assert.Equal(new[] { 9, 10 }, Col(dlSM_DC.View_DC_Assigned(1).Tables[0], "intDCId"));
        Assert.Equal(new[] { 9 }, Col(dlSM_DC.View_DC_Assigned(2).Tables[0], "intDCId"));
    }

    [Fact]
    public void DcStatusOfOneAllotmentIsUpdated()
    {
        Allot(9, false, 1, 2);
        int first = Int("SELECT MIN(intAllotId) FROM cms_sm_dc");
        dlSM_DC.ModifyRecord(new AllotedSMToDC { intAllotId = first, vcrDCStatus = "Closed" }, ref r, ref a, ref e);
        Ok();
        Assert.Equal(1, a);
        // Only the allotment named by intAllotId changes.
        Assert.Equal("Closed,Open", Db.Scalar("SELECT GROUP_CONCAT(vcrDCStatus ORDER BY intAllotId) FROM cms_sm_dc"));
    }

    private void Failed(string message = "System error occur contact admin")
    {
        // A failed write gives code -2, a count of 0 and a fixed message. The quotation's message
        // is spelled differently, so it is passed in.
        Assert.Equal((-2, 0, message), (r, a, e));
    }

    [Fact]
    public void WritesReportDatabaseFailuresThroughRetVal()
    {
        Db.Offline(() =>
        {
            CMSdlTask.AddRecord(new TaskMaster(), Many<AccountCashBankDrecPending>(1), new TaskallocationDetails(), ref r, ref a, ref e); Failed();
            DLNewEnquiry.AddRecord(new NewEnquiry(), new Product[0], new newClientEntity(), new CmsDestination[0], new CmsCustomer(), ref r, ref a, ref e); Failed();
            // The quotation add also returns id 0, and the service save returns "Failed",
            // alongside the ref values.
            Assert.Equal(0, CmsQuotation.AddRecord(new AMCQuotationMaster(), new AMCQuotationProductMaster[0], ref r, ref a, ref e)); Failed("System error occured contact admin");
            Assert.Equal("Failed", SaveService(new Ent_InsertUpdateForService(), new Ent_IU_ForServiceProduct[0], 1)); Failed();
            DLCompaint.AddRecord(new ComplaintDetails(), ref r, ref a, ref e); Failed();
            Invoice(0, 0, 0); Failed();
            dlSM_DC.AddRecord(new UnAllotSMForDC(), Many<AllotedSMToDC>(1), ref r, ref a, ref e); Failed();
            dlSM_DC.AddRecordNew(new UnAllotSMForDC(), Many<AllotedSMToDC>(1), ref r, ref a, ref e); Failed();
            dlSM_DC.ModifyRecord(new AllotedSMToDC(), ref r, ref a, ref e); Failed();
            dlSM_DC.Add_Warranty(new CreateWarranty(), ref r, ref a, ref e); Failed();
            dlSM_DC.Update_SM_Details(1, "x", DateTime.Today, ref r, ref a, ref e); Failed();
        });
        // A failure of the invoice's statement itself (a duplicate key) carries its message.
        Invoice(0, 0, 0);
        // Invoice 0 asks for a new id, while the highest existing id collides with the invoice
        // just inserted.
        Invoice(Int("SELECT MAX(InvoiceId) FROM cms_amc_invoice"), 0, 0);
        Assert.Equal(-2, r);
        Assert.StartsWith("System Error : Duplicate entry", e);
    }

    [Fact]
    public void ReadsPassTheDatabaseFailureOnOrGiveNullLists()
    {
        Db.Offline(() =>
        {
            // Each of these readers passes the database failure on to its caller.
            Db.Fails(() => CMSReportDal.SearchEnquiryCMS(new CMSReportClass()), () => CMSReportDal.SearchTask(new TaskReport()),
                () => CMSdlTask.GetTask(1, 1, 1), () => DLNewEnquiry.GetNewClient(1), () => DLNewEnquiry.GetLedgerClient(1, 1), () => CmsQuotation.GetQuotation(1),
                () => CmsQuotation.GetEnquiryDetailsCRM(1), () => CmsQuotation.GetQuotationByQtnId(1), () => Services.GetServiceByServiceID(1),
                () => DLCompaint.GetTask(1), () => SearchCompalint.GetAMCByAMCId(1), () => SearchCompalint.GetAMCByInvoiceId(1),
                () => FinalQtn.GetQuotationByQtnId(1), () => dlAmcUA.View_AMC(1, 1, 1, 1), () => dlSM_DC.View_DC_Assigned(1),
                () => dlSM_DC.View_AMC_Complaint());
            // These list searches swallow the failure and return null.
            Assert.Null(Services.SearchResult(new Ent_Alloted_ServiceSearch()));
            Assert.Null(FinalQtn.SearchRecord(new AMCFinalizeQuotaionSearch()));
            Assert.Null(FinalQtn.BindAMCQuotationForInv(new AMCParameterForBindQuotatnForInvoice()));
            // The complaint search has no try/catch: the database error reaches the caller.
            Assert.ThrowsAny<DbException>(() => SearchCompalint.SearchRecord(new CompalintSearch()));
        });
    }

    [Fact]
    public void NullArgumentsThrowOrGiveNullLists()
    {
        // Null arguments to write methods and to the SearchRecord and report searches throw
        // NullReferenceException.
        Nre(() => CMSdlTask.AddRecord(null, new AccountCashBankDrecPending[0], new TaskallocationDetails(), ref r, ref a, ref e));
        Nre(() => DLNewEnquiry.AddRecord(new NewEnquiry(), null, new newClientEntity(), new CmsDestination[0], new CmsCustomer(), ref r, ref a, ref e));
        Nre(() => CmsQuotation.AddRecord(null, new AMCQuotationProductMaster[0], ref r, ref a, ref e));
        Nre(() => SaveService(new Ent_InsertUpdateForService(), null, 1));
        Nre(() => DLCompaint.AddRecord(null, ref r, ref a, ref e));
        Nre(() => DLAMCInvoice.InsertRecord(new Enty_AMC_Invoice(), null, new Enty_AMC_Invoice_Account[0], ref r, ref a, ref e));
        Nre(() => dlSM_DC.AddRecord(null, new AllotedSMToDC[0], ref r, ref a, ref e));
        Nre(() => dlSM_DC.Add_Warranty(null, ref r, ref a, ref e));
        Nre(() => SearchCompalint.SearchRecord(null));
        Nre(() => CMSReportDal.SearchEnquiryCMS(null));
        Nre(() => CMSReportDal.SearchTask(null));
        // The three list searches return null for a null argument, as they do on a database
        // failure.
        Assert.Null(Services.SearchResult(null));
        Assert.Null(FinalQtn.SearchRecord(null));
        Assert.Null(FinalQtn.BindAMCQuotationForInv(null));
    }
}
