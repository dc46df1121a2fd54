/*
 * Checks the accounts data-access classes against a live database: most tests empty the tables
 * they read with DELETE statements, save rows through one DAL method, then compare stored or
 * returned rows as text. Col joins chosen columns of each row with ':' and the rows with ',' in
 * invariant culture, so decimals keep the column's scale, as in 60.00 or 4.000; Q does the same
 * for every column of a query. The fields ret, aff and err take the ref outputs of each DAL call,
 * so a test resets ret where an earlier call may already have set the code it checks. The last
 * three tests pin down how failures surface: as result values, codes and messages, or as thrown
 * exceptions.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using CRM.Dal;
using CRM.Entity;
using Xunit;

namespace CRM.Dal.Tests.Accounts
{
    public class AccountsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these start at 0, 0 and null every time
        /// and carry values only between calls inside one test.
        /// </summary>
        private int ret, aff;
        private string err;

        /// <summary>
        /// Every test date falls in 2026, which is why the report test passes its range as the
        /// strings 2026-01-01 and 2026-01-31.
        /// </summary>
        private static DateTime D(int month, int day) => new DateTime(2026, month, day);

        /// <summary>
        /// Example: rows (1, 13) and (2, 21) with columns intLedgerId and intBankId give
        /// "1:13,2:21"; a table with no rows gives an empty string.
        /// </summary>
        private static string Col(DataTable t, params string[] columns) => string.Join(",", t.Rows.Cast<DataRow>().Select(r =>
            string.Join(":", columns.Select(c => Convert.ToString(r[c], CultureInfo.InvariantCulture)))));

        private static string Q(string sql)
        {
            DataTable t = Db.Rows(sql);
            return Col(t, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
        }

        /// <summary>
        /// N&lt;T&gt;(0) gives an empty array, which several calls pass where a detail list should
        /// add no rows.
        /// </summary>
        private static T[] N<T>(int count) where T : new() => Enumerable.Range(0, count).Select(_ => new T()).ToArray();

        /// <summary>
        /// Both entries are the same object, so they share every key value; the error tests use
        /// this to force duplicate-key failures.
        /// </summary>
        private static T[] Twice<T>(T item) => new[] { item, item };

        [Fact]
        public void DropDownListsReturnTheRowsSeededForTheirKey()
        {
            // None of these rows is inserted by the test, so they must already be in the database;
            // each expected string fixes both the values and their row order.
            var dal = new Dal_Incentives();
            Assert.Equal("Monthly,Quarterly,Half Yearly,Yearly", Col(dal.BindingPeriods().Tables[0], "vcrText"));
            Assert.Equal("1,2", Col(dal.BindIncentiveAchievementMode().Tables[0], "intValue"));
            Assert.Equal("Individual,Group", Col(dal.BindIncentiveTargetMode("7").Tables[0], "vcrText"));
        }

        private static Bank_Master[] Banks(params int[] ids) => ids.Select(i => new Bank_Master { intBankId = i }).ToArray();

        [Fact]
        public void BankRowsAreInsertedReplacedAndDeletedPerLedger()
        {
            Db.Exec("DELETE FROM acc_bank");
            Assert.Equal("success", Dal_Bank.DLInsertUpdateRecord(1, Banks(11, 12), ref aff, ref ret, ref err, "I"));
            Assert.True(aff >= 2);
            Dal_Bank.DLInsertUpdateRecord(2, Banks(21), ref aff, ref ret, ref err, "I");
            // After this call ledger 1 holds only bank 13, not 11, 12 and 13, so "U" replaces a
            // ledger's rows rather than adding to them, and ledger 2 keeps its row.
            Dal_Bank.DLInsertUpdateRecord(1, Banks(13), ref aff, ref ret, ref err, "U");
            Assert.Equal("1:13,2:21", Q("SELECT intLedgerId, intBankId FROM acc_bank ORDER BY intBankId"));
            Dal_Bank.DLInsertUpdateRecord(2, Banks(), ref aff, ref ret, ref err, "D");
            Assert.Equal("1:13", Q("SELECT intLedgerId, intBankId FROM acc_bank"));
        }

        /// <summary>
        /// Saves an invoice with siLines SI product lines, one DC-return product line and two
        /// account rows whose intDC_Return_Id is 30 + siLines and 40 + siLines, so siLines 2 gives
        /// 32 and 42.
        /// </summary>
        private DataTable Invoice(int company, int location, int siLines) => Dal_FinalInvoice.AddRecord(
            new Ent_FinalInvoice { intCompany_Id = company, intCompany_Accounting_Year_ID = 1, intLocation_ID = location },
            N<Ent_SIProduct>(siLines), N<Ent_DCRetProduct>(1), new[] { new DC_Return_Account_Drec { intDC_Return_Id = 30 + siLines },
            new DC_Return_Account_Drec { intDC_Return_Id = 40 + siLines } }, ref ret, ref aff, ref err);

        [Fact]
        public void FinalInvoiceIsSavedWithItsLinesAndItsIdComesBack()
        {
            int first = Convert.ToInt32(Invoice(1, 1, 2).Rows[0]["intFinalInvoiceId"]);
            int second = Convert.ToInt32(Invoice(1, 1, 1).Rows[0]["intFinalInvoiceId"]);
            Assert.Equal(0, ret);
            // No table is emptied here, so each query is limited to the two new invoice ids; the
            // first invoice has 2 SI lines and 1 DC line, the second 1 and 1.
            foreach (var (lines, counts) in new[] { ("si_product", "2,1"), ("dc_product", "1,1") })
                Assert.Equal(counts, Q($"SELECT COUNT(*) FROM acc_final_invoice_{lines} WHERE intFinalInvoiceId IN ({first}, {second}) GROUP BY intFinalInvoiceId ORDER BY intFinalInvoiceId"));
            // Ordered by account row id, the first invoice's 32 and 42 come before the second's 31
            // and 41, so the rows are stored in the order they were sent.
            Assert.Equal("32,42,31,41", Q($"SELECT intDC_Return_Id FROM acc_final_invoice_acc_drec WHERE intFinalInvoiceId IN ({first}, {second}) ORDER BY intDC_Return_Acc_Drec_Id"));
        }

        [Fact]
        public void InvoicesAreListedForACompanyYearAndLocation()
        {
            Db.Exec("DELETE FROM acc_final_invoice");
            // Invoices a and c are for company 1 at location 1, b is at location 2, and the next
            // one is for company 2; Col of each returned table gives its new id.
            string a = Col(Invoice(1, 1, 1), "intFinalInvoiceId"), b = Col(Invoice(1, 2, 1), "intFinalInvoiceId"), c = Col(Invoice(1, 1, 1), "intFinalInvoiceId");
            Invoice(2, 1, 1);
            // The last argument selects the location: location 1 lists a and c in saving order,
            // location 2 only b, and the company-2 invoice shows up in neither.
            Assert.Equal(a + "," + c, Col(Dal_PaymentTerms.BindInvoice(1, 1, 1), "intFinalInvoiceId"));
            Assert.Equal(b, Col(Dal_PaymentTerms.BindInvoice(1, 1, 2), "intFinalInvoiceId"));
        }

        private static Incentive_Header[] Header(int month) =>
            new[] { new Incentive_Header { intCompany_Accounting_Year_ID = 1, dtFromDate = D(month, 1), dtToDate = D(month, 28) } };

        /// <summary>
        /// The values are read in pairs: 7, 100, 8, 50 gives employee 7 with 100 and employee 8
        /// with 50; an odd last value is dropped by the integer division.
        /// </summary>
        private static Incentive_Details[] Incentives(params int[] employeeAndAmount) =>
            Enumerable.Range(0, employeeAndAmount.Length / 2).Select(i => new Incentive_Details
            { intEmployeeId = employeeAndAmount[2 * i], numIncentiveAmount = employeeAndAmount[2 * i + 1] }).ToArray();

        /// <summary>
        /// "I" adds, "U" updates and any other op deletes; each call also sends one group row and
        /// two deduction rows, which the view check counts as 1 and 2.
        /// </summary>
        private void Scheme(string op, string headerId, int month, int company, params int[] employeeAndAmount)
        {
            var (h, d, g, x) = (Header(month), Incentives(employeeAndAmount), N<group_Details>(1), N<Deduction_Details>(2));
            if (op == "I") Dal_Incentives.Addrecords(h, d, g, x, headerId, ref aff, ref err, company);
            else if (op == "U") Dal_Incentives.Updaterecords(h, d, g, x, headerId, ref aff, ref err, company);
            else Dal_Incentives.Deleterecords(h, d, g, x, headerId, ref aff, ref err, company);
        }

        private static void ClearIncentives() => Db.Exec("DELETE FROM acc_incentive_header; DELETE FROM acc_incentive_details");

        [Fact]
        public void IncentiveSchemesAreAddedViewedUpdatedAndDeleted()
        {
            ClearIncentives();
            Scheme("I", "", 1, 1, 7, 100, 8, 50);
            Scheme("I", "", 2, 1, 9, 10);
            // err starts as null in each test, so this shows that a successful insert sets it to
            // an empty string.
            Assert.Equal("", err);
            string[] ids = Q("SELECT intIncentiveHeaderId FROM acc_incentive_header ORDER BY 1").Split(',');
            DataSet view = Dal_Incentives.ViewRecord(N<Incentive_Header>(0), N<Incentive_Details>(0), N<group_Details>(0), N<Deduction_Details>(0), ids[0], ref aff, ref err, 1);
            Assert.Equal("1|7,8|1|2", string.Join("|", Col(view.Tables[0], "intCompany_Id"), Col(view.Tables[1], "intEmployeeId"), view.Tables[2].Rows.Count, view.Tables[3].Rows.Count));
            Scheme("U", ids[0], 1, 1, 7, 60);
            Scheme("D", ids[1], 2, 1);
            // Only one detail row is left, employee 7 with 60.00, so the update replaces the
            // scheme's details, and the deleted second scheme leaves neither details nor header.
            Assert.Equal(ids[0] + ":7:60.00", Q("SELECT intIncentiveHeaderId, intEmployeeId, numIncentiveAmount FROM acc_incentive_details"));
            Assert.Equal(ids[0], Q("SELECT intIncentiveHeaderId FROM acc_incentive_header"));
        }

        [Fact]
        public void TotalIncentivesAddUpTheStoredSchemesOfTheCompanyYearAndDate()
        {
            ClearIncentives();
            Scheme("I", "", 1, 1, 7, 100, 8, 50);
            Scheme("I", "", 1, 1, 7, 25);
            Scheme("I", "", 2, 1, 7, 1000);
            Scheme("I", "", 1, 2, 8, 1000);
            // Employee 7 gets 100 + 25 = 125 from the two January schemes of company 1 and
            // employee 8 gets 50; the February 1000 lies outside the date and the company-2 1000
            // is left out.
            Assert.Equal("7:125.00,8:50.00", Col(Dal_Incentives.incentive(1, 1, D(1, 15)).Tables[0], "intEmployeeId", "numTotalIncentive"));
            // With 2 as second argument nothing comes back, though company 2 has a January scheme;
            // every header here is stored in accounting year 1.
            Assert.Empty(Dal_Incentives.incentive(1, 2, D(1, 15)).Tables[0].Rows);
        }

        [Fact]
        public void ProductsUnderAParentAreListed()
        {
            Db.Exec("DELETE FROM acc_product; INSERT INTO acc_product VALUES (11, 10, 'Pump'), (12, 10, 'Motor'), (21, 20, 'Valve')");
            // Rows under parent 10 come back in the checked order and the row under 20 is left
            // out.
            Assert.Equal("Pump,Motor", Col(new Dal_Incentives().General("10").Tables[0], "vcrProductName"));
        }

        /// <summary>
        /// Each call sends two payment-reference rows, a master whose bill number is "B-" plus the
        /// bill id with a total of 1000, and one detail row per (date, amount) pair.
        /// </summary>
        private string Followup(string op, int id, int bill, string type, params (DateTime date, int amount)[] payments) =>
            Dal_PaymentFollowup.DLInsertUpdateRecord(op, N<Payment_Reference>(2),
                new Ent_MstAmountFoll { intAmountFollId = id, intBillId = bill, vcrBillNo = "B-" + bill, intCompany_Id = 1, vcrInvType = type, numTotalAmount = 1000 },
                payments.Select(p => new Ent_DrecAmountFoll { dtPaymentDate = p.date, numPaidAmount = p.amount }).ToArray(), ref ret, ref aff, ref err);

        private void SeedFollowups()
        {
            Db.Exec("DELETE FROM acc_amount_foll; DELETE FROM acc_amount_foll_drec; DELETE FROM acc_payment_reference");
            // Bill 42 is a Sales bill paid 300 on 10 January and 200 on 5 February; bill 43 is a
            // Purchase bill paid 500 on 20 January.
            Followup("I", 0, 42, "Sales", (D(1, 10), 300), (D(2, 5), 200));
            Followup("I", 0, 43, "Purchase", (D(1, 20), 500));
        }

        [Fact]
        public void PaymentFollowupsAreInsertedUpdatedAndDeleted()
        {
            SeedFollowups();
            Assert.Equal("Success", Followup("I", 0, 44, "Sales", (D(3, 1), 10)));
            string[] ids = Q("SELECT intAmountFollId FROM acc_amount_foll ORDER BY 1").Split(',');
            Assert.Equal("2,1,1", Q("SELECT COUNT(*) FROM acc_amount_foll_drec GROUP BY intAmountFollId ORDER BY intAmountFollId"));
            // The update sends one payment of 999 and two references again; afterwards bill 42 has
            // one detail row and still two reference rows, so both lists are replaced, not
            // appended.
            Followup("U", int.Parse(ids[0]), 42, "Sales", (D(1, 11), 999));
            Followup("D", int.Parse(ids[1]), 43, "Purchase");
            Assert.Equal("B-42:999.00,B-44:10.00", Q("SELECT m.vcrBillNo, d.numPaidAmount FROM acc_amount_foll m JOIN acc_amount_foll_drec d USING (intAmountFollId) ORDER BY m.intAmountFollId"));
            // Bill 43's master, details and references are gone after the delete, while each
            // remaining master keeps its two reference rows.
            Assert.Equal(ids[0] + "," + ids[0] + "," + ids[2] + "," + ids[2], Q("SELECT intAmountFollId FROM acc_payment_reference ORDER BY 1"));
        }

        [Fact]
        public void PurchaseDetailsAreFoundByBillIdOrBillNumber()
        {
            SeedFollowups();
            Assert.Equal("B-42", Col(Dal_PaymentFollowup.GetPaymentforGr(42).Tables[0], "vcrBillNo"));
            // Get_DetailsForPurchase matches on the bill number: "B-43" finds bill 43, while "42",
            // the bare id of bill 42, matches nothing.
            Assert.Equal("43", Col(Dal_PaymentFollowup.Get_DetailsForPurchase("B-43").Tables[0], "intBillId"));
            Assert.Empty(Dal_PaymentFollowup.Get_DetailsForPurchase("42").Tables[0].Rows);
            Db.Offline(() => Db.Fails(() => Dal_PaymentFollowup.Get_DetailsForPurchase("42")));
        }

        [Fact]
        public void PaymentsOfABillNumberAreListed()
        {
            SeedFollowups();
            DataSet ds = Dal_PaymentFollowup.Get_DetailsForBillNo(new Ent_PaymentFollowGetBillDetails { vcrBillNo = "B-42" }, ref ret, ref aff, ref err);
            Assert.Equal("300.00,200.00", Col(ds.Tables[0], "numPaidAmount"));
        }

        [Fact]
        public void TotalAndPaidAmountOfABillComeBack()
        {
            SeedFollowups();
            using (IDataReader r = Dal_PaymentFollowup.Get_TotalAmountOFBill(42, "Sales", 1, ref err))
            {
                Assert.True(r.Read());
                Assert.Equal(1000m, r["numTotalAmount"]);
                // numPaidAmount is the sum of bill 42's payments, 300 + 200 = 500, next to the
                // master's total of 1000.
                Assert.Equal(500m, r["numPaidAmount"]);
            }
            using (IDataReader r = Dal_PaymentFollowup.Get_TotalAmountOFBill(42, "Purchase", 1, ref err))
                Assert.False(r.Read());
        }

        [Fact]
        public void FollowupReportListsThePaymentsInTheDateRange()
        {
            SeedFollowups();
            // The later date comes first; the result holds the two January payments and leaves out
            // the 200 paid on 5 February.
            DataSet ds = PaymentFollowReport.GetPaymentFollow_Details("2026-01-31", "2026-01-01", ref ret, ref aff, ref err);
            Assert.Equal("B-42:300.00,B-43:500.00", Col(ds.Tables[0], "vcrBillNo", "numPaidAmount"));
        }

        private static AMCPaymentTerms Term(int id, DateTime due, int location = 1) =>
            new AMCPaymentTerms { intAMCPaymentTermsId = id, dtDueDate = due, intCompany_Id = 1, intCompany_Accounting_Year_ID = 1, intLocation_ID = location };

        [Fact]
        public void AmcTermsAreInsertedAndUpdated()
        {
            Db.Exec("DELETE FROM acc_amc_payment_terms");
            Dal_PaymentTerms.InsertAMCPayMentRecord(new[] { Term(1, D(1, 5)), Term(2, D(2, 5)) }, ref ret, ref aff, ref err);
            Assert.True(aff >= 2);
            Dal_PaymentTerms.UpdateAMCPayMentRecord(new[] { Term(2, D(3, 9)) }, ref ret, ref aff, ref err);
            // LEFT(..., 10) compares the date part only; term 2 now falls due on 9 March while
            // term 1 is unchanged.
            Assert.Equal("1:2026-01-05,2:2026-03-09", Q("SELECT intAMCPaymentTermsId, LEFT(dtDueDate, 10) FROM acc_amc_payment_terms ORDER BY 1"));
        }

        [Fact]
        public void AmcTermsAreListedForADateRangeCompanyYearAndLocation()
        {
            Db.Exec("DELETE FROM acc_amc_payment_terms");
            Dal_PaymentTerms.InsertAMCPayMentRecord(new[] { Term(1, D(1, 5)), Term(2, D(2, 5)), Term(3, D(1, 9), 2), Term(4, D(1, 20)) }, ref ret, ref aff, ref err);
            // From 1 to 31 January with the other three arguments all 1: term 2 is out by date and
            // term 3 by its location 2, leaving terms 1 and 4.
            Assert.Equal("1,4", Col(Dal_PaymentTerms.BindInvoice(D(1, 1), D(1, 31), 1, 1, 1), "intAMCPaymentTermsId"));
        }

        private void PayTerms(string type, string op, string related, params int[] ids) => Dal_PaymentTerms.InsertUpdateSP_PaymentTerms(
            ids.Select(i => new Ent_PaymentTerms { intPaymentTermsId = i }).ToArray(), type, op, ref ret, ref aff, ref err, related);

        [Fact]
        public void PaymentSetupTermsAreSavedPerTypeAndRelatedId()
        {
            Db.Exec("DELETE FROM acc_payment_terms");
            PayTerms("Sales", "I", "5", 1, 2);
            PayTerms("Purchase", "I", "5", 3);
            PayTerms("Sales", "I", "6", 4);
            PayTerms("Sales", "U", "5", 7);
            PayTerms("Purchase", "D", "5");
            Assert.Equal(0, ret);
            // Sales/5 starts with terms 1 and 2, the update replaces them with 7, and the delete
            // removes Purchase/5's term 3, so rows are grouped by type and related id; Sales/6's
            // term 4 is untouched.
            Assert.Equal("4:Sales:6,7:Sales:5", Q("SELECT intPaymentTermsId, vcrSalesOrPurchaseOrAMC, intPayment_Related_Id FROM acc_payment_terms ORDER BY 1"));
        }

        /// <summary>
        /// Past and other company names, reason, past company code 7 and rb status 1 are fixed; the
        /// client code is 100 plus the id, and only id, status and op vary.
        /// </summary>
        private string Person(string op, int id, string status) => Dal_Person.DLInsertUpdateRecord("Acme", "Other & Co", "moved", 100 + id, 7, status, 1,
            new PersonalInformation { intPersonId = id }, ref aff, ref ret, ref err, op);

        [Fact]
        public void PersonsAreInsertedUpdatedAndDeleted()
        {
            Db.Exec("DELETE FROM acc_person");
            Assert.Equal("Success", Person("I", 1, "Active"));
            Assert.Equal(1, aff);
            Person("I", 2, "Active");
            Person("U", 1, "Left");
            Person("D", 2, "");
            // Person 1 now has status Left, person 2 is gone, and the '&' in the other company's
            // name is stored unchanged.
            Assert.Equal("1:101:7:Left:1:Acme:Other & Co:moved", Q("SELECT intPersonId, intNewClientcode, intPastCompanycode, vcrStatus, intRbStatus, vcrPastCompanyName, vcrOtherCompanyName, vcrReasons FROM acc_person"));
        }

        [Fact]
        public void LedgerNameIsReadByIdAndAnUnknownIdThrows()
        {
            Db.Exec("DELETE FROM acc_ledger; INSERT INTO acc_ledger VALUES (1, 'Alpha'), (2, 'Beta')");
            Assert.Equal("Beta", new Common_Dal().getLedgerName(2));
            // An id with no ledger row throws IndexOutOfRangeException instead of returning an
            // empty name.
            Assert.Throws<IndexOutOfRangeException>(() => new Common_Dal().getLedgerName(3));
        }

        [Fact]
        public void SalesAllocationsAreAddedAndModifiedAndReturnTheirNumber()
        {
            int first = Dal_SalesAllocation.AddRecord(N<Ent_Sales_Allocation>(1), N<Ent_Sales_Allocation_drec>(2), ref ret, ref aff, ref err);
            int second = Dal_SalesAllocation.AddRecord(N<Ent_Sales_Allocation>(1), N<Ent_Sales_Allocation_drec>(3), ref ret, ref aff, ref err);
            Assert.True(first > 0 && second > first);
            var modified = new[] { new Ent_Sales_Allocation { intSalesAllocationId = first } };
            Assert.Equal(first, Dal_SalesAllocation.ModifyRecord(modified, N<Ent_Sales_Allocation_drec>(1), ref ret, ref aff, ref err));
            // ModifyRecord returns the allocation's own number and replaces its two detail rows
            // with one, giving counts 1 and 3; no table is emptied here, so the query is limited
            // to the two ids.
            Assert.Equal("1,3", Q($"SELECT COUNT(*) FROM acc_sales_allocation_drec WHERE intSalesAllocationId IN ({first}, {second}) GROUP BY intSalesAllocationId ORDER BY intSalesAllocationId"));
        }

        private void Inward(string type, int costCentre, DateTime date, int product, int quantity, int project = 1) => dlWarehouse_IO.AddRecord(type,
            new Warehouse_Inward { intCompany_Id = 1, intCompany_Accounting_Year_ID = 1, intLocation_ID = 1, intProjectID = project, intCostCentreId = costCentre, dtInwardDate = date },
            new Warehouse_Inward_Product { intProductId = product, numQuantity = quantity }, ref ret, ref aff, ref err);

        private void SeedInwards()
        {
            Db.Exec("DELETE FROM acc_warehouse_inward; DELETE FROM acc_warehouse_inward_product");
            Inward("Service", 1, D(1, 5), 11, 4);
            Inward("Purchase", 1, D(1, 6), 11, 6);
            Inward("Service", 1, D(1, 7), 12, 2, 2);
            Inward("Service", 2, D(1, 8), 11, 50);
            // Product 11 gets 4 and 6 in early January on cost centre 1, the 6 as Purchase;
            // product 12 gets 2 on project 2; cost centre 2's 50 and the March 70 are also product
            // 11.
            Inward("Service", 1, D(3, 1), 11, 70);
        }

        [Fact]
        public void WarehouseInwardIsStoredWithItsTypeAndProductLine()
        {
            SeedInwards();
            Assert.Equal(0, ret);
            Assert.Equal("Service:1:11:4.000,Purchase:1:11:6.000", Q("SELECT w.vcrInsertionType, w.intCostCentreId, p.intProductId, p.numQuantity FROM acc_warehouse_inward w JOIN acc_warehouse_inward_product p USING (intWarehouseInwardId) ORDER BY w.intWarehouseInwardId LIMIT 2"));
        }

        [Fact]
        public void ServicesAreListedForACompanyYearLocationAndProject()
        {
            SeedInwards();
            Assert.Equal("12", Col(dlWarehouse_IO.View_Service(1, 1, 1, 2).Tables[0], "intProductId"));
            // Project 2 holds only product 12, and project 1 lists all four other rows, including
            // the Purchase row, cost centre 2 and the March date.
            Assert.Equal(4, dlWarehouse_IO.View_Service(1, 1, 1, 1).Tables[0].Rows.Count);
        }

        [Fact]
        public void OneServiceIsLoadedByIdTypeAndProduct()
        {
            SeedInwards();
            string[] ids = Q("SELECT intWarehouseInwardId FROM acc_warehouse_inward ORDER BY 1").Split(',');
            Assert.Equal("4.000", Col(dlWarehouse_IO.Single_Service(int.Parse(ids[0]), "Service", 11).Tables[0], "numQuantity"));
            // The second row was saved as Purchase, so asking for it as Service finds nothing, as
            // does asking for the first row with product 12.
            Assert.Empty(dlWarehouse_IO.Single_Service(int.Parse(ids[1]), "Service", 11).Tables[0].Rows);
            Assert.Empty(dlWarehouse_IO.Single_Service(int.Parse(ids[0]), "Service", 12).Tables[0].Rows);
        }

        [Fact]
        public void WarehouseStockSumsTheInwardQuantitiesOfTheCostCentreAndDates()
        {
            SeedInwards();
            DataTable t = Dl_StockRpt.GetWarehousewiseStockDetails(1, 1, D(1, 1), D(1, 31));
            // Product 11 sums 4 + 6 = 10, counting the Service and the Purchase row, while cost
            // centre 2's 50 and the March 70 are left out; product 12's 2 on project 2 still
            // counts.
            Assert.Equal("11:10.000,12:2.000", Col(t, "intProductId", "numQuantity"));
        }

        private static DC_Return_Main Dc(int id, string code, int consignee, DateTime date) => new DC_Return_Main
        { intDC_Return_Id = id, vcrDC_Return_Code = code, vcrSale_Order_No = "SO-" + code, intConsignee_Id = consignee, intCompany_Accounting_Year_ID = 1, DCReturn_Date = date, Status = "Open" };

        private static DC_Return_Drec Line(int product, int quantity, bool replace = false) =>
            new DC_Return_Drec { intProductId = product, numRetQtyFourth = quantity, vcrSizeName = "L", numFinalProductTotal = 10 * quantity, bitOutWard = true, bitReplace = replace };

        private void SeedDcReturns()
        {
            Db.Exec("DELETE FROM acc_dc_return; DELETE FROM acc_dc_return_drec; DELETE FROM acc_dc_return_acc_drec; DELETE FROM acc_ledger; INSERT INTO acc_ledger VALUES (1, 'Alpha'), (2, 'Beta')");
            foreach (var (code, consignee, day, lines) in new[] { ("R1", 1, 5, new[] { Line(11, 3), Line(12, 1, true) }), ("R2", 1, 9, new[] { Line(11, 2) }), ("R3", 2, 9, new[] { Line(11, 40) }) })
                DL_DC_Return.AddRecord(Dc(0, code, consignee, D(1, day)), lines, N<DC_Return_Account_Drec>(lines.Length), ref ret, ref aff, ref err);
        }

        [Fact]
        public void DcReturnsAreAddedAndUpdated()
        {
            SeedDcReturns();
            Assert.Equal(0, ret);
            string id = Q("SELECT intDC_Return_Id FROM acc_dc_return WHERE vcrDC_Return_Code = 'R1'");
            DL_DC_Return.UpdateRecord(Dc(int.Parse(id), "R1b", 2, D(1, 6)), new[] { Line(13, 5) }, N<DC_Return_Account_Drec>(1), ref ret, ref aff, ref err);
            // The join gives one row, so the update replaces R1's two lines with the single line
            // of product 13 and also changes its code and consignee.
            Assert.Equal(id + ":R1b:2:13:5.000", Q($"SELECT m.intDC_Return_Id, m.vcrDC_Return_Code, m.intConsignee_Id, d.intProductId, d.numRetQtyFourth FROM acc_dc_return m JOIN acc_dc_return_drec d USING (intDC_Return_Id) WHERE m.intDC_Return_Id = {id}"));
            Assert.Equal("1,1,1", Q("SELECT COUNT(*) FROM acc_dc_return_acc_drec GROUP BY intDC_Return_Id"));
        }

        [Fact]
        public void DcReturnSearchMapsTheColumnsAndFiltersByCodeAndOrder()
        {
            SeedDcReturns();
            var found = DL_Search_Dc_Return.SearchRecord(new DC_Return_Search { vcrDC_Return_Code = "R1" });
            Assert.Equal(2, found.Count);
            DCReturnSearch r = found[1];
            // The second result is R1's product-12 line: quantity 1 and total 10 × 1 = 10, with
            // the consignee's ledger name and the status in value; both bits come back as 1.
            Assert.Equal(("R1", "SO-R1", "Alpha", D(1, 5), 1.0, "L", "Open", 10.0, 1, 1),
                (r.DC_Return_Code, r.Sale_Order_No, r.LedgerName, r.DCReturn_Date, r.RetQtyFourth, r.SizeName, r.value, r.FinalProductTotal, r.bitOutWard, r.bitReplace));
            Assert.True(r.DC_Return_Drec_Id > found[0].DC_Return_Drec_Id);
            Assert.Equal("Beta", DL_Search_Dc_Return.DBSearch(new DC_Return_Search { vcrSale_Order_No = "SO-R3" }).Single().LedgerName);
            Assert.Equal(4, DL_Search_Dc_Return.DBSearch(new DC_Return_Search()).Count);
        }

        [Fact]
        public void LedgerStockSumsTheReturnedQuantitiesOfTheConsigneeAndDates()
        {
            SeedDcReturns();
            DataSet ds = Dl_StockRpt.GetLedgerwiseStockDetails(1, 1, D(1, 1), D(1, 31));
            // Consignee 1's January returns give product 11 3 + 2 = 5 and product 12 1; R3's 40
            // belongs to consignee 2.
            Assert.Equal("11:5.000,12:1.000", Col(ds.Tables[0], "intProductId", "numRetQtyFourth"));
            Assert.Empty(Dl_StockRpt.GetLedgerwiseStockDetails(1, 1, D(1, 6), D(1, 8)).Tables[0].Rows);
        }

        [Fact]
        public void DatabaseErrorsReachTheGeneralBranchWithItsCodeAndMessage()
        {
            // Two rows with the same key make MariaDB raise MySqlException, which is no SqlException.
            Assert.Null(Dal_Bank.DLInsertUpdateRecord(1, Banks(5, 5), ref aff, ref ret, ref err, "I"));
            // The bank save reports failure as a null result, ret -2 and the database message
            // after "System Error :".
            Assert.Equal(-2, ret);
            Assert.StartsWith("System Error :Duplicate", err);
            Db.Exec("DELETE FROM acc_person");
            Person("I", 9, "x");
            // The first save of person 9 succeeded; ret is reset so the -2 below comes from the
            // duplicate second save, whose result is the text "null".
            ret = 0;
            Assert.Equal(("null", -2), (Person("I", 9, "x"), ret));
            Assert.StartsWith("System Error : Duplicate", err);
            // The payment follow-up save reports failure as "Fail"; the two identical reference
            // rows cause the duplicate.
            Assert.Equal("Fail", Dal_PaymentFollowup.DLInsertUpdateRecord("I", Twice(new Payment_Reference { intPaymentReferenceId = 9 }),
                new Ent_MstAmountFoll(), N<Ent_DrecAmountFoll>(0), ref ret, ref aff, ref err));
            Assert.StartsWith("System Error : Duplicate", err);
            PayTerms("Sales", "I", "1", 9, 9);
            Assert.Equal(-2, ret);
            Assert.StartsWith("System error occur contact admin. Duplicate", err);
            Dal_PaymentTerms.InsertAMCPayMentRecord(Twice(Term(9, D(1, 1))), ref ret, ref aff, ref err);
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            Assert.Empty(Dal_FinalInvoice.AddRecord(new Ent_FinalInvoice(), Twice(new Ent_SIProduct { intSIProductId = 9 }), N<Ent_DCRetProduct>(0), N<DC_Return_Account_Drec>(0), ref ret, ref aff, ref err).Rows);
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            Assert.Equal(0, Dal_SalesAllocation.AddRecord(N<Ent_Sales_Allocation>(1), Twice(new Ent_Sales_Allocation_drec { intSalesAllocationDrecId = 9 }), ref ret, ref aff, ref err));
            Assert.Equal((-2, "System error occured contact admin"), (ret, err));
            var product = new Warehouse_Inward_Product { intWarehouseInwardProductId = 9 };
            dlWarehouse_IO.AddRecord("S", new Warehouse_Inward(), product, ref ret, ref aff, ref err);
            // The same product object with fixed id 9 is saved twice, so the second save fails.
            dlWarehouse_IO.AddRecord("S", new Warehouse_Inward(), product, ref ret, ref aff, ref err);
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            DL_DC_Return.AddRecord(new DC_Return_Main(), Twice(new DC_Return_Drec { intDC_Return_Drec_Id = 9 }), N<DC_Return_Account_Drec>(0), ref ret, ref aff, ref err);
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            aff = 77;
            Dal_Incentives.Addrecords(Header(1), Twice(new Incentive_Details { intIncentiveDetailsId = 9 }), N<group_Details>(0), N<Deduction_Details>(0), "", ref aff, ref err, 1);
            // The incentive save leaves aff untouched on failure and puts the bare database
            // message in err.
            Assert.Equal(77, aff);
            Assert.StartsWith("Duplicate", err);
        }

        [Fact]
        public void NullArgumentsSerializedInsideTheTryGiveTheFailureResult()
        {
            // Each call below gives its failure result, code and message instead of throwing, as
            // the assertions after it show.
            Assert.Null(Dal_Bank.DLInsertUpdateRecord(1, null, ref aff, ref ret, ref err, "I"));
            Assert.Equal((-2, "system error occur contact admin"), (ret, err));
            ret = 0;
            Assert.Equal("null", Dal_Person.DLInsertUpdateRecord("a", "b", "c", 1, 1, "s", 1, null, ref aff, ref ret, ref err, "I"));
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            ret = 0;
            Assert.Equal("Fail", Dal_PaymentFollowup.DLInsertUpdateRecord("I", null, new Ent_MstAmountFoll(), N<Ent_DrecAmountFoll>(0), ref ret, ref aff, ref err));
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            Dal_PaymentTerms.InsertUpdateSP_PaymentTerms(null, "Sales", "I", ref ret, ref aff, ref err, "1");
            Assert.Equal(-2, ret);
            Assert.StartsWith("System error occur contact admin. ", err);
            ret = 0;
            Assert.Empty(Dal_PaymentFollowup.Get_DetailsForBillNo(null, ref ret, ref aff, ref err).Tables);
            Assert.Equal((-2, "System error occur contact admin"), (ret, err));
            Dal_Incentives.Addrecords(null, N<Incentive_Details>(0), N<group_Details>(0), N<Deduction_Details>(0), "", ref aff, ref err, 1);
            Assert.NotEqual("", err);
            Assert.Null(Dal_Incentives.ViewRecord(null, N<Incentive_Details>(0), N<group_Details>(0), N<Deduction_Details>(0), "1", ref aff, ref err, 1));
            Assert.NotEqual("", err);
            Assert.Null(DL_Search_Dc_Return.SearchRecord(null));
            // General parses its key as a number, so "x" throws FormatException out to the caller.
            Assert.Throws<FormatException>(() => new Dal_Incentives().General("x"));
        }

        [Fact]
        public void NullArgumentsSerializedBeforeTheTryThrow()
        {
            // Here the null argument's exception reaches the caller as NullReferenceException
            // instead of a failure result.
            Assert.Throws<NullReferenceException>(() => Dal_FinalInvoice.AddRecord(null, N<Ent_SIProduct>(0), N<Ent_DCRetProduct>(0), N<DC_Return_Account_Drec>(0), ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => Dal_SalesAllocation.ModifyRecord(N<Ent_Sales_Allocation>(1), null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => Dal_PaymentTerms.UpdateAMCPayMentRecord(null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => dlWarehouse_IO.AddRecord("S", new Warehouse_Inward(), null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => DL_DC_Return.UpdateRecord(new DC_Return_Main(), N<DC_Return_Drec>(0), null, ref ret, ref aff, ref err));
        }
    }
}
