/*
 * Tests for the report readers on DLReport, which first save documents through the data-access
 * AddRecord methods or plain SQL, then check the DataSet each report returns. In those DataSets,
 * table 0 holds the master row and table 1 holds the line rows. The new id comes either from
 * AddRecord's return value or from Last, which reads the highest key after the insert, so a test
 * depends on its own rows being the newest. The "CRM" and "CMS" type strings choose between two
 * reports, and a type written in other letter case gives a DataSet with no tables. The last test
 * expects empty results while Db.Offline is in effect.
 */
using System;
using System.Data;
using System.Linq;
using CRM.Entity;
using CRM.Entity.CMS.Entity;
using Xunit;
using AmcQuotation = CRM.Dal.CMS.Dal.DLQuotation;
using Service = CRM.Dal.CMS.Dal.DL_AllotedServiceSearch;
using Complaint = CRM.Dal.CMS.Dal.DLCompaint;

namespace CRM.Dal.Tests.Reports
{
    public class ReportTests
    {
        /// <summary>
        /// Shared ref outputs handed to every AddRecord call; each call overwrites them and this
        /// class never asserts on them.
        /// </summary>
        int r, n;
        string e;

        /// <summary>
        /// Builds count default-constructed items, so count 0 gives an empty array for the taxes
        /// and expenses a document does not use, and Many&lt;QuotationProduct&gt;(2) gives two
        /// blank product lines.
        /// </summary>
        static T[] Many<T>(int count) where T : new() => Enumerable.Range(0, count).Select(_ => new T()).ToArray();
        /// <summary>
        /// Table and key are concatenated straight into the SQL, so they must be literal names; on
        /// an empty table MAX returns DBNull, which Convert.ToInt32 cannot convert.
        /// </summary>
        static int Last(string table, string key) => Convert.ToInt32(Db.Scalar("SELECT MAX(" + key + ") FROM " + table));
        /// <summary>
        /// Keeps row order, so comparing the result with an expected array checks both values and
        /// order, as the {1, 2, 2} vendor list does.
        /// </summary>
        static int[] Col(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row[column])).ToArray();

        // The master row comes first, then as many lines as the document has.
        static void Document(DataSet report, string key, int id, int lines)
        {
            // Comparing with a one-element array fails on zero or several master rows as well as
            // on a wrong id.
            Assert.Equal(new[] { id }, Col(report.Tables[0], key));
            // lines may be 0, which checks that a document without line rows still returns an
            // empty second table.
            Assert.Equal(lines, report.Tables[1].Rows.Count);
        }

        [Fact]
        public void QuotationReportPicksTheProcedureByType()
        {
            // Two documents of each kind are saved so that a report which ignored the id would
            // fail the row-count checks; the AMC ones go through the DLQuotation alias in the CMS
            // namespace.
            int crm1 = Dal_Quotation.AddRecord(new Quotation { vcrQuotationCode = "Q1" }, Many<QuotationProduct>(2), Many<Quatation_Tax>(0), Many<Quatation_Expenses>(0), ref r, ref n, ref e);
            int crm2 = Dal_Quotation.AddRecord(new Quotation { vcrQuotationCode = "Q2" }, Many<QuotationProduct>(1), Many<Quatation_Tax>(0), Many<Quatation_Expenses>(0), ref r, ref n, ref e);
            int amc1 = AmcQuotation.AddRecord(new AMCQuotationMaster { vcrQuotationCode = "A1" }, Many<AMCQuotationProductMaster>(3), ref r, ref n, ref e);
            AmcQuotation.AddRecord(new AMCQuotationMaster { vcrQuotationCode = "A2" }, Many<AMCQuotationProductMaster>(1), ref r, ref n, ref e);

            DataSet crm = DLReport.GetQuotationReport(crm1, "CRM");
            Document(crm, "intQuotationId", crm1, 2);
            Assert.Equal("Q1", crm.Tables[0].Rows[0]["vcrQuotationCode"]);
            Document(DLReport.GetQuotationReport(crm2, "CRM"), "intQuotationId", crm2, 1);
            DataSet amc = DLReport.GetQuotationReport(amc1, "CMS");
            Document(amc, "intQuotationId", amc1, 3);
            Assert.Equal("A1", amc.Tables[0].Rows[0]["vcrQuotationCode"]);
            // Lowercase "crm" is expected to give a DataSet with no tables, so the type string
            // must match exactly.
            Assert.Empty(DLReport.GetQuotationReport(crm1, "crm").Tables);
        }

        [Fact]
        public void PurchaseQuotationReportFiltersByRateTypeAndVendor()
        {
            // Clears both rate tables so that only the rows saved below can match quotation 7.
            Db.Exec("DELETE FROM pur_rate_master; DELETE FROM pur_rate_product;");
            // The vendor number doubles as the product count, so vendor 1 gets one rate product
            // and each vendor-2 row gets two.
            foreach (var (vendor, type, code) in new[] { (1, "Regular", "V1"), (2, "Regular", "V2"), (2, "Spot", "V2") })
                DLRateFitting.AddRecord(new RateMaster { intQuotationID = 7, intVendorId = vendor, vcrRateType = type, vcrVendorCode = code },
                    Many<RateProduct>(vendor), Many<RateFitting_Tax>(0), Many<RateFitting_Expenses>(0), ref r, ref n, ref e);
            // A quotation-8 row that must stay out of every quotation-7 result.
            DLRateFitting.AddRecord(new RateMaster { intQuotationID = 8, intVendorId = 1 }, Many<RateProduct>(1), Many<RateFitting_Tax>(0), Many<RateFitting_Expenses>(0), ref r, ref n, ref e);

            // Empty type, vendor 0 and empty code apply no filter, so all three quotation-7 rows
            // return in insert order.
            Assert.Equal(new[] { 1, 2, 2 }, Col(DLReport.GetQuotationReport(7, "", 0, "").Tables[0], "intVendorId"));
            // Only the type tells the two vendor-2 rows apart, leaving the Regular one with its
            // two product lines.
            DataSet regular = DLReport.GetQuotationReport(7, "Regular", 2, "V2");
            Assert.Equal(new[] { 2 }, Col(regular.Tables[0], "intVendorId"));
            Assert.Equal("Regular", regular.Tables[0].Rows[0]["vcrRateType"]);
            Assert.Equal(2, regular.Tables[1].Rows.Count);
            // The vendor code alone narrows the result to vendor 1.
            Assert.Equal(new[] { 1 }, Col(DLReport.GetQuotationReport(7, "", 0, "V1").Tables[0], "intVendorId"));
            // An unknown quotation still yields a table, with no rows.
            Assert.Empty(DLReport.GetQuotationReport(9, "", 0, "").Tables[0].Rows);
        }

        [Fact]
        public void SalesOrderAndPurchaseOrderReportsReturnTheOrderAndItsLines()
        {
            // Saves a two-line order and then a one-line order.
            foreach (int lines in new[] { 2, 1 })
                DLSalesOrder.AddRecord(new SalesOrder { intCompany_Id = lines }, Many<SalesOrderDrec>(lines), Many<SalesOrderAddDrec_New>(0), Many<Ent_IncentiveUser>(0),
                    Many<Get_fileupload>(0), Many<ItemParameterDetails>(0), ref r, ref n, ref e);
            // The second save has the highest id, so so - 1 is the two-line order, provided the
            // ids were assigned one after the other.
            int so = Last("crm_sales_order", "intSalesOrderId");
            Document(DLReport.GetSalesOrderDetails(so - 1), "intSalesOrderId", so - 1, 2);
            Document(DLReport.GetSalesOrderDetails(so), "intSalesOrderId", so, 1);

            int po1 = DLPurchaseOrder.AddRecord(new PurchaseOrder(), Many<PurchaseOrderDrec>(3), Many<PurchaseOrderExpenses_Tax>(0), Many<ItemParameterDetails>(0), ref r, ref n, ref e);
            int po2 = DLPurchaseOrder.AddRecord(new PurchaseOrder(), Many<PurchaseOrderDrec>(1), Many<PurchaseOrderExpenses_Tax>(0), Many<ItemParameterDetails>(0), ref r, ref n, ref e);
            Document(DLReport.GetPurchaseOrderDetails(po1), "intPurchaseOrderId", po1, 3);
            Document(DLReport.GetPurchaseOrderDetails(po2), "intPurchaseOrderId", po2, 1);
        }

        [Fact]
        public void ChallanAndGoodsReceiptReportsReadTheirStoredDocuments()
        {
            // Fixed ids: DC 1 has two lines and DC 2 has one, while GRN 1 has no lines at all.
            Db.Exec("INSERT INTO crm_dc (intDCId, vcrDCCode) VALUES (1, 'DC1'), (2, 'DC2'); INSERT INTO crm_dc_drec (intDCId, intItemId) VALUES (1, 5), (1, 6), (2, 5);" +
                    "INSERT INTO pur_grn (intGRNId, vcrGRNCode) VALUES (1, 'G1'), (2, 'G2'); INSERT INTO pur_grn_drec (intGRNId, intItemId) VALUES (2, 5);");
            DataSet dc = DLReport.GetDCReport(1);
            Document(dc, "intDCId", 1, 2);
            Assert.Equal("DC1", dc.Tables[0].Rows[0]["vcrDCCode"]);
            Document(DLReport.GetGoodsReceiptReport(2), "intGRNId", 2, 1);
            Document(DLReport.GetGoodsReceiptReport(1), "intGRNId", 1, 0);
        }

        [Fact]
        public void InvoiceReportPicksTheProcedureByType()
        {
            // Dal_FinalInvoice.AddRecord returns a table whose first row carries the new
            // intFinalInvoiceId; the local function reuses the r, n and e fields.
            int Sale(int lines) => Convert.ToInt32(Dal_FinalInvoice.AddRecord(new Ent_FinalInvoice(), Many<Ent_SIProduct>(lines), Many<Ent_DCRetProduct>(0),
                Many<DC_Return_Account_Drec>(0), ref r, ref n, ref e).Rows[0]["intFinalInvoiceId"]);
            int sale1 = Sale(2), sale2 = Sale(1);
            Document(DLReport.GetinvoiceReport(sale1, "CRM"), "intFinalInvoiceId", sale1, 2);
            Document(DLReport.GetinvoiceReport(sale2, "CRM"), "intFinalInvoiceId", sale2, 1);

            // The CMS invoice report is keyed by the AMC record that Add_Warranty creates for the
            // invoice, not by the invoice id. Its two line rows match the two invoice products.
            DLAMCInvoice.InsertRecord(new Enty_AMC_Invoice(), Many<Enty_AMC_Invoice_Product>(2), Many<Enty_AMC_Invoice_Account>(1), ref r, ref n, ref e);
            int invoice = Last("cms_amc_invoice", "InvoiceId");
            dlSM_DC.Add_Warranty(new CreateWarranty { InvoiceId = invoice, AMCCode = "AMC1" }, ref r, ref n, ref e);
            int amc = Last("cms_amc", "AMCId");
            DataSet report = DLReport.GetinvoiceReport(amc, "CMS");
            Document(report, "AMCId", amc, 2);
            // Confirms that the AMC master row links back to the invoice saved above.
            Assert.Equal(invoice, Convert.ToInt32(report.Tables[0].Rows[0]["InvoiceId"]));
            // Mixed-case "Crm" also gives no tables.
            Assert.Empty(DLReport.GetinvoiceReport(sale1, "Crm").Tables);
        }

        [Fact]
        public void ServiceAndInstallationReportsReturnTheServiceRecord()
        {
            // Saves two services with two products each; the service reports return one flat
            // DataTable, with no line table.
            foreach (string id in new[] { "S1", "S2" })
                Service.AddServiceRecords(new Ent_InsertUpdateForService { vcrServiceID = id }, Many<Ent_IU_ForServiceProduct>(2), new Ent_IU_ForServiceCustFeedback(),
                    new Ent_IU_ForServicePerson(), Many<Ent_IU_ForServiceOutwardProduct>(0), ref r, ref n, ref e);
            // last - 1 is S1 only if the two inserts received consecutive ids.
            int last = Last("cms_service", "intServRec_ID");
            DataTable service = DLReport.GetServiceDetails(last - 1);
            // Assert.Single returns the only row as object, hence the cast to DataRow.
            Assert.Equal("S1", ((DataRow)Assert.Single(service.Rows))["vcrServiceID"]);
            Assert.Equal("S2", ((DataRow)Assert.Single(DLReport.GetInstallationReport(last).Rows))["vcrServiceID"]);
            // An id past the last service gives an empty table.
            Assert.Empty(DLReport.GetServiceDetails(last + 1).Rows);
        }

        [Fact]
        public void ComplaintReportFiltersByItsParameters()
        {
            // Emptying the table lets Last - 4 find the first of the five complaints below.
            Db.Exec("DELETE FROM cms_complaint");
            DateTime day = new DateTime(2026, 5, 10);
            // Tuples are (location, status, day offset, type). Only the first two complaints share
            // location 1, status 1 and a date inside the seven-day window; the others differ by
            // location, by status and by a 30-day offset.
            foreach (var (location, status, days, type) in new[] { (1, 1, 0, "AMC"), (1, 1, 3, "Warranty"), (2, 1, 0, "AMC"), (1, 2, 0, "AMC"), (1, 1, 30, "AMC") })
                Complaint.AddRecord(new ComplaintDetails { intCompany_Id = 1, intCompany_Accounting_Year_ID = 4, intLocation_ID = location, intCallStatus = status,
                    dtComplaintDate = day.AddDays(days), SType = type }, ref r, ref n, ref e);
            int first = Last("cms_complaint", "intComplaintId") - 4;

            // Empty type and id strings add no filter, leaving the two matching complaints.
            Assert.Equal(new[] { first, first + 1 }, Col(DLReport.SerDetails(1, 4, 1, 1, day, day.AddDays(7), "", "").Tables[0], "intComplaintId"));
            // "AMC" keeps the first complaint, and the "0" id does not narrow it further.
            Assert.Equal(new[] { first }, Col(DLReport.SerDetails(1, 4, 1, 1, day, day.AddDays(7), "AMC", "0").Tables[0], "intComplaintId"));
            // A real id string picks the Warranty complaint alone.
            Assert.Equal(new[] { first + 1 }, Col(DLReport.SerDetails(1, 4, 1, 1, day, day.AddDays(7), "", (first + 1).ToString()).Tables[0], "intComplaintId"));
            // Accounting year 5 matches none of the complaints, which were all saved with 4.
            Assert.Empty(DLReport.SerDetails(1, 5, 1, 1, day, day.AddDays(7), "", "").Tables[0].Rows);
        }

        [Fact]
        public void ReportsComeBackEmptyWhenTheDatabaseFails()
        {
            // While offline, the DataSet reports are expected to return no tables and the service
            // report an empty table, rather than throwing.
            Db.Offline(() =>
            {
                Assert.Empty(DLReport.GetSalesOrderDetails(1).Tables);
                Assert.Empty(DLReport.GetDCReport(1).Tables);
                Assert.Empty(DLReport.GetServiceDetails(1).Rows);
                Assert.Empty(DLReport.SerDetails(1, 1, 1, 1, DateTime.Today, DateTime.Today, "", "").Tables);
            });
        }
    }
}
