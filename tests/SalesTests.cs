/*
 * Tests for saving, loading and searching leads, new clients, tasks, quotations and sales orders
 * against a live database. Each test clears its tables with Clean or through a seeding helper,
 * then runs Add, Modify or Delete calls, which report back through the shared ret, aff and err
 * fields. Results are checked with plain SQL, and Counts joins several row counts with "|" so one
 * assertion covers several tables. The last three tests pin down failure behaviour: write methods
 * set ret to -2, aff to 0 and an error message when the database fails; read methods return null
 * or pass the failure on; a null argument array throws NullReferenceException.
 */
using System;
using System.Data;
using CRM.Common;
using CRM.Entity;
using Xunit;

namespace CRM.Dal.Tests.Sales
{
    public class SalesTests
    {
        /// <summary>
        /// Ref outputs shared by the helpers and the assertions. A helper such as TwoLeads leaves
        /// the values from its last call for the test to check, and tests preset them so a reset to
        /// 0 or "" proves the call wrote them.
        /// </summary>
        private int ret, aff;
        private string err;

        /// <summary>
        /// Names are concatenated into the DELETE, so callers pass literal table names only.
        /// </summary>
        private static void Clean(params string[] tables)
        {
            foreach (string table in tables)
                Db.Exec("DELETE FROM " + table);
        }

        /// <summary>
        /// Asserting one row first means a filter that returns extra rows fails here rather than
        /// quietly reading the wrong row.
        /// </summary>
        private static DataRow One(DataTable table)
        {
            Assert.Equal(1, table.Rows.Count);
            return table.Rows[0];
        }

        /// <summary>
        /// Also used on GROUP_CONCAT of ids, which converts to an int only while a single row
        /// remains.
        /// </summary>
        private static int Int(string sql) => Convert.ToInt32(Db.Scalar(sql));

        private static int Count(string from) => Int("SELECT COUNT(*) FROM " + from);

        /// <summary>
        /// Counts("a", "b") over tables holding 2 and 1 rows gives "2|1".
        /// </summary>
        private static string Counts(params string[] from) => string.Join("|", Array.ConvertAll(from, Count));

        /// <summary>
        /// A fixed day lets stored dates be compared exactly and lets follow-up, reminder and
        /// create dates be derived as offsets from it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 12, 14);

        /// <summary>
        /// Most fields are derived from the company name or set to distinct values, so the search
        /// test can check the column mapping one field at a time.
        /// </summary>
        private static NewLead Lead(string company, string city) => new NewLead
        {
            vcrEnquiryCode = "E-" + company, CompanyName = company, vcrFullName = "Ann " + company,
            Mobile = "98", Email = company + "@x.in", City = city, vcrShortDesc = "pumps",
            dtEnquiryDate = Day, dtFollowUpDate = Day.AddDays(3), BitActiveForQuotation = 1, bitflag = 0,
            Country = "India", ProspectOrClient = "Prospect", FAX = "22", CallType = "Hot", Status = "Open",
            AnsStatus = "Yes"
        };

        /// <summary>
        /// n = 0 gives an empty array, used where an argument must be present but should add no
        /// rows.
        /// </summary>
        private static T[] Many<T>(int n) where T : new()
        {
            T[] items = new T[n];
            for (int i = 0; i < n; i++)
                items[i] = new T();
            return items;
        }

        // n products named item1, item2, ... of sizes 10, 20, ...
        private static Product[] Products(string item, int n)
        {
            Product[] products = Many<Product>(n);
            for (int i = 0; i < n; i++)
            {
                products[i].ItemName = item + (i + 1);
                products[i].Size = 10 * (i + 1);
            }
            return products;
        }

        /// <summary>
        /// Select() with no filter returns every row; a lead saved with Products("Pump", 2) reads
        /// back as "Pump1:10,Pump2:20".
        /// </summary>
        private static string Items(DataTable products) => string.Join(",", Array.ConvertAll(products.Select(), p => p["ItemName"] + ":" + p["Size"]));

        // Two leads: Acme with two products, Bolt with one; returns Acme's id.
        private int TwoLeads()
        {
            // Cleaning first means the later counts and GROUP_CONCAT checks see only these two
            // leads and their three products.
            Clean("crm_enquiry", "crm_enquiry_product");
            DLNewLead.AddRecord(Lead("Acme", "Pune"), Products("Pump", 2), ref ret, ref aff, ref err);
            DLNewLead.AddRecord(Lead("Bolt", "Goa"), Products("Fan", 1), ref ret, ref aff, ref err);
            // The id is looked up by company name because AddRecord's result is not used here.
            return Int("SELECT EnquiryId FROM crm_enquiry WHERE CompanyName = 'Acme'");
        }

        /// <summary>
        /// Both tasks share project 3, assign-by 4 and creator "sam", so only the assignee and the
        /// record number passed to AddRecord tell them apart.
        /// </summary>
        private static Task NewTask(string customer, int assign) => new Task
        {
            intAssignId = assign, intProjectId = 3, intAssignById = 4, vcrCreated = "sam", Subject = "Call " + customer,
            RelatedTo = "Enquiry", CustomerName = customer, dtDueDate = Day, dtReminderDate = Day.AddDays(-1),
            numAmount = 12.5, dtCreateDate = Day.AddDays(-7)
        };

        private void TwoTasks()
        {
            Clean("crm_task", "crm_task_cashbank_pending");
            // The 5 and "admin" arguments are stored as intTid and vcrEnter, as the CONCAT check
            // in the add-modify-delete test shows; Acme gets two pending rows and Bolt one.
            dlTask.AddRecord("admin", 5, NewTask("Acme", 1), Many<CashBankDrecPending>(2), ref ret, ref aff, ref err);
            dlTask.AddRecord("admin", 6, NewTask("Bolt", 2), Many<CashBankDrecPending>(1), ref ret, ref aff, ref err);
        }

        [Fact]
        public void LeadIsAddedModifiedAndDeletedWithItsProducts()
        {
            // Preset to non-default values so the assertions prove the add reset ret and err.
            ret = 9; err = "x";
            int acme = TwoLeads();
            Assert.Equal(0, ret);
            Assert.Equal("", err);
            Assert.True(aff > 0);
            Assert.Equal(2, Count("crm_enquiry_product WHERE EnquiryId = " + acme));

            NewLead changed = Lead("Acme", "Nashik");
            changed.EnquiryId = acme;
            // The modify replaces the product rows rather than adding to them, leaving just
            // "Valve1:10".
            DLNewLead.ModifyRecord(changed, Products("Valve", 1), ref ret, ref aff, ref err);
            Assert.Equal("Nashik", Db.Scalar("SELECT City FROM crm_enquiry WHERE EnquiryId = " + acme));
            Assert.Equal("Valve1:10", Items(DLNewLead.GetNewLead(acme).Tables[1]));

            // Acme has one product row left after the modify, and the delete is expected to report
            // 2 affected rows.
            DLNewLead.DeleteRecord(changed, Many<Product>(0), ref ret, ref aff, ref err);
            Assert.Equal(2, aff);
            Assert.Equal("Bolt", Db.Scalar("SELECT GROUP_CONCAT(CompanyName) FROM crm_enquiry"));
            // Bolt's one product must survive Acme's delete.
            Assert.Equal(1, Count("crm_enquiry_product"));
        }

        [Fact]
        public void LeadLoadsOneByIdOrAllForZero()
        {
            int acme = TwoLeads();
            DataSet one = DLNewLead.GetNewLead(acme);
            Assert.Equal(Day, One(one.Tables[0])["dtEnquiryDate"]);
            Assert.Equal("Pump1:10,Pump2:20", Items(one.Tables[1]));
            // Product rows carry their enquiry's id.
            Assert.Equal(acme, Convert.ToInt32(one.Tables[1].Rows[1]["EnquiryId"]));

            // With no argument, every lead comes back: 2 enquiry rows and 2 + 1 = 3 product rows.
            DataSet all = DLNewLead.GetNewLead();
            Assert.Equal(2, all.Tables[0].Rows.Count);
            Assert.Equal(3, all.Tables[1].Rows.Count);
        }

        [Fact]
        public void EnquirySearchFiltersByCompanyAndMapsTheNamedColumns()
        {
            int acme = TwoLeads();
            SearchResult r = Assert.Single(SearchEnquiry.SearchRecord(new EnquirySearch { CompanyName = "Acme" }));
            Assert.Equal(acme, r.EnquiryId);
            // The expected string follows Lead's fields in order, although several result names
            // differ from the entity's, such as FirstName for vcrFullName, CityName for City and
            // vcrDealStage for CallType.
            Assert.Equal("E-Acme|Acme|Ann Acme|98|Acme@x.in|Pune|pumps|India|Prospect|22|Hot|Open|Yes",
                string.Join("|", r.EnquiryCode, r.CompanyName, r.FirstName, r.Mobile, r.Email, r.CityName, r.ShortDesc,
                    r.Country, r.ProspectOrClient, r.Fax, r.vcrDealStage, r.vcrStatus, r.AnsStatus));
            // Both sides format the dates through DateTime.ToString, so the comparison does not
            // depend on culture.
            Assert.Equal(Day + "|" + Day.AddDays(3) + "|1|0", string.Join("|", r.EnquiryDate, r.FollowUpDate, r.BitActiveForQuotation, r.bitflag));
            Assert.Equal(2, SearchEnquiry.SearchRecord(new EnquirySearch()).Count);
            // A search with no match returns an empty list, not null.
            Assert.Empty(SearchEnquiry.SearchRecord(new EnquirySearch { CompanyName = "None" }));
        }

        [Fact]
        public void BoListGivesOneDefaultSearchPerEnquiry()
        {
            TwoLeads();
            // The argument does not narrow the two enquiries here, and each item comes back with
            // CompanyName unset.
            var list = SearchEnquiry.GetEnquiry(77);
            Assert.Equal(2, list.Count);
            Assert.Null(list[0].CompanyName);
        }

        [Fact]
        public void TaskSearchFiltersByCustomer()
        {
            TwoTasks();
            // The task search matches the EnquirySearch CompanyName against the task's
            // CustomerName.
            SearchResultTask t = Assert.Single(SearchEnquiry.SearchRecordTask(new EnquirySearch { CompanyName = "Bolt" }));
            Assert.Equal(Int("SELECT intTaskId FROM crm_task WHERE CustomerName = 'Bolt'"), t.intTaskId);
            // 12.5 is concatenated instead of written as text so that its culture formatting
            // matches numAmount's.
            Assert.Equal("Call Bolt|Enquiry|Bolt|" + 12.5 + "|" + Day + "|" + Day.AddDays(-1) + "|" + Day.AddDays(-7), string.Join("|",
                t.vcrSubject, t.vcrRelatedTo, t.vcrCustomerName, t.numAmount, t.dtDueDate, t.dtReminderDate, t.dtCreateDate));
            Assert.Equal(2, SearchEnquiry.SearchRecordTask(new EnquirySearch()).Count);
        }

        [Fact]
        public void TaskIsAddedModifiedAndDeletedWithPendingEntries()
        {
            TwoTasks();
            Assert.Equal(0, ret);
            int id = Int("SELECT intTaskId FROM crm_task WHERE CustomerName = 'Acme'");
            // Shows that AddRecord's first two arguments land in vcrEnter and intTid, next to the
            // assignee.
            Assert.Equal("5|admin|1", Db.Scalar("SELECT CONCAT(intTid, '|', vcrEnter, '|', intAssignId) FROM crm_task WHERE intTaskId = " + id));
            Assert.Equal(2, Count("crm_task_cashbank_pending WHERE intTaskId = " + id));

            Task changed = NewTask("Acme", 1);
            changed.intTaskId = id;
            changed.Subject = "Visit";
            // The modify replaces the two pending rows with one.
            dlTask.ModifyRecord("admin", 5, changed, Many<CashBankDrecPending>(1), ref ret, ref aff, ref err);
            Assert.Equal("Visit", Db.Scalar("SELECT Subject FROM crm_task WHERE intTaskId = " + id));
            Assert.Equal(1, Count("crm_task_cashbank_pending WHERE intTaskId = " + id));

            // The delete is expected to report 2 affected rows, for a task that has one pending
            // row left.
            dlTask.DeleteRecord("admin", 5, changed, Many<CashBankDrecPending>(0), ref ret, ref aff, ref err);
            Assert.Equal(2, aff);
            Assert.Equal("Bolt", Db.Scalar("SELECT GROUP_CONCAT(CustomerName) FROM crm_task"));
        }

        [Fact]
        public void TaskDetailsAreFilteredByEachNonZeroArgument()
        {
            TwoTasks();
            // A nonzero assignee of 1 picks Acme, and table 1 carries its two pending rows.
            DataSet acme = dlTask.GetTask(0, 1, 0, 0, 0, "");
            Assert.Equal("Acme", One(acme.Tables[0])["CustomerName"]);
            Assert.Equal(2, acme.Tables[1].Rows.Count);
            // Values 3, 4 and "sam" match both tasks, so the 6, Bolt's intTid, is what selects
            // Bolt.
            Assert.Equal("Bolt", One(dlTask.GetTask(0, 0, 3, 4, 6, "sam").Tables[0])["CustomerName"]);
            // A null creator filters nothing, just like an empty string.
            Assert.Equal(2, dlTask.GetTask(0, 0, 0, 0, 0, null).Tables[0].Rows.Count);
            Assert.Empty(dlTask.GetTask(0, 0, 0, 0, 0, "kim").Tables[0].Rows);
        }

        /// <summary>
        /// Saves a lead as a new client with one Pump of size 40 and the given number of
        /// destinations, and returns the enquiry id as a string, or "" on failure.
        /// </summary>
        private string Client(string company, string city, int destinations) => DLnewClientEntity.AddRecord(new NewClientEntity(),
            Lead(company, city), new Product { ItemName = "Pump", Size = 40 }, Many<DestinationEntity>(destinations), new Customer(), ref ret, ref aff, ref err);

        private static void CleanClients() => Clean("crm_enquiry", "crm_enquiry_product", "crm_new_client", "crm_destination", "crm_person");

        [Fact]
        public void NewClientWithOneProductReturnsTheEnquiryId()
        {
            CleanClients();
            // Decider is static shared state that AddRecord stores as vcrDecider; it is set before
            // the adds and cleared after the check.
            CONSTANTVALUE.Decider = "CRM";
            string id = Client("Acme", "Pune", 2), other = Client("Bolt", "Goa", 1);
            // Unlike AddRecord1, this add leaves aff at 0.
            Assert.Equal("0|0", ret + "|" + aff);
            int client = Int("SELECT intClientId FROM crm_enquiry WHERE EnquiryId = " + id);
            Assert.Equal("Acme", Db.Scalar("SELECT CompanyName FROM crm_enquiry WHERE EnquiryId = " + id));
            Assert.Equal("CRM", Db.Scalar("SELECT vcrDecider FROM crm_new_client WHERE intClientId = " + client));
            CONSTANTVALUE.Decider = null;
            // Acme's client owns 2 destinations, 1 person (from the Customer) and 1 product.
            Assert.Equal("2|1|1", Counts("crm_destination WHERE intClientId = " + client, "crm_person WHERE intClientId = " + client,
                "crm_enquiry_product WHERE EnquiryId = " + id));

            NewLead lead = Lead("Acme", "Nashik");
            lead.EnquiryId = int.Parse(id);
            NewClientEntity en = new NewClientEntity { intClientId = client };
            // ModifyRecord returns the same enquiry id and replaces the product and the
            // destinations, going from 2 destinations to 1.
            Assert.Equal(id, DLnewClientEntity.ModifyRecord(en, lead, new Product { ItemName = "Valve", Size = 15 }, Many<DestinationEntity>(1), new Customer(), ref ret, ref aff, ref err));
            Assert.Equal("Nashik", Db.Scalar("SELECT City FROM crm_enquiry WHERE EnquiryId = " + id));
            Assert.Equal("Valve:15", Items(DLnewClientEntity.GetNewLead(int.Parse(id)).Tables[1]));
            Assert.Equal(1, Count("crm_destination WHERE intClientId = " + client));

            Assert.Equal(id, DLnewClientEntity.DeleteRecord(en, lead, new Product(), Many<DestinationEntity>(0), new Customer(), ref ret, ref aff, ref err));
            // GROUP_CONCAT over the single remaining row equals Bolt's id.
            Assert.Equal(other, Db.Scalar("SELECT GROUP_CONCAT(EnquiryId) FROM crm_enquiry").ToString());
            // Bolt's client row, destination and person are all that remain.
            Assert.Equal("1|1|1", Counts("crm_new_client", "crm_destination", "crm_person"));
        }

        [Fact]
        public void NewClientWithProductArrayReportsAffectedRows()
        {
            CleanClients();
            // AddRecord1 takes an array of products, where AddRecord takes a single Product; the
            // ids are looked up afterwards.
            DLnewClientEntity.AddRecord1(new NewClientEntity(), Lead("Acme", "Pune"), Products("Pump", 2), Many<DestinationEntity>(1), new Customer(), ref ret, ref aff, ref err);
            DLnewClientEntity.AddRecord1(new NewClientEntity(), Lead("Bolt", "Goa"), Many<Product>(1), Many<DestinationEntity>(1), new Customer(), ref ret, ref aff, ref err);
            Assert.Equal(0, ret);
            Assert.True(aff > 0);
            NewLead lead = Lead("Acme", "Nashik");
            lead.EnquiryId = Int("SELECT EnquiryId FROM crm_enquiry WHERE CompanyName = 'Acme'");
            NewClientEntity en = new NewClientEntity { intClientId = Int("SELECT intClientId FROM crm_enquiry WHERE EnquiryId = " + lead.EnquiryId) };
            Assert.Equal("Pump1:10,Pump2:20", Items(DLnewClientEntity.GetNewLead(lead.EnquiryId).Tables[1]));

            // ModifyRecord1 replaces the two products with three.
            DLnewClientEntity.ModifyRecord1(en, lead, Products("Valve", 3), Many<DestinationEntity>(1), new Customer(), ref ret, ref aff, ref err);
            Assert.Equal("Valve1:10,Valve2:20,Valve3:30", Items(DLnewClientEntity.GetNewLead(lead.EnquiryId).Tables[1]));
            Assert.Equal("Nashik", Db.Scalar("SELECT City FROM crm_enquiry WHERE EnquiryId = " + lead.EnquiryId));

            DLnewClientEntity.DeleteRecord1(en, lead, Many<Product>(0), Many<DestinationEntity>(0), new Customer(), ref ret, ref aff, ref err);
            // The delete is expected to report 7 affected rows.
            Assert.Equal(7, aff);
            Assert.Equal("Bolt", Db.Scalar("SELECT GROUP_CONCAT(CompanyName) FROM crm_enquiry"));
            Assert.Equal(1, Count("crm_new_client"));
        }

        [Fact]
        public void NewClientEnquiryLoadsById()
        {
            CleanClients();
            string id = Client("Acme", "Pune", 1);
            Client("Bolt", "Goa", 1);
            DataSet one = DLnewClientEntity.GetNewLead(int.Parse(id));
            Assert.Equal("Pune", One(one.Tables[0])["City"]);
            Assert.Equal("Pump:40", Items(one.Tables[1]));
            // With no argument, both enquiries come back.
            Assert.Equal(2, DLnewClientEntity.GetNewLead().Tables[0].Rows.Count);
        }

        /// <summary>
        /// Grand total and the three approval levels are chosen so the quotation search can check
        /// each value.
        /// </summary>
        private static Quotation Quote(int enquiry, string code) => new Quotation
        {
            intEnquiryId = enquiry, vcrQuotationCode = code, dtQuotationDate = Day, intTypeOfQuo = 2, numGrandTotal = 1500.5,
            intQuotationFirstLevel = 1, intQuotationSecondLevel = 2, intQuotationThirdLevel = 3
        };

        private static void CleanQuotes() => Clean("crm_quotation", "crm_quotation_product", "crm_quotation_tax", "crm_quotation_expenses");

        [Fact]
        public void QuotationForSalesOrderIsSavedWithTaxes()
        {
            CleanQuotes();
            // The same one-tax array is reused for both adds and for the delete.
            Quatation_Tax[] tax = Many<Quatation_Tax>(1);
            int id = DLQuotation.AddRecord(Quote(1, "Q1"), Many<QuotationProduct>(2), tax, ref ret, ref aff, ref err);
            int other = DLQuotation.AddRecordnew(Quote(2, "Q2"), Many<QuotationProduct>(2), tax, ref ret, ref aff, ref err);
            // AddRecordnew returns the newest quotation id; ret and aff stay 0 for both adds.
            Assert.Equal("0|0|" + other, ret + "|" + aff + "|" + Int("SELECT MAX(intQuotationId) FROM crm_quotation"));
            Assert.Equal("Q1", Db.Scalar("SELECT vcrQuotationCode FROM crm_quotation WHERE intQuotationId = " + id));
            Assert.Equal(2, Count("crm_quotation_product WHERE intQuotationId = " + id));
            Assert.Equal(1, Count("crm_quotation_tax WHERE intQuotationId = " + id));

            Quotation changed = Quote(1, "Q1b");
            changed.intQuotationId = id;
            // ModifyRecord returns the id and replaces the rows: products go from 2 to 1 and taxes
            // from 1 to 2.
            Assert.Equal(id, DLQuotation.ModifyRecord(changed, Many<QuotationProduct>(1), Many<Quatation_Tax>(2), ref ret, ref aff, ref err));
            Assert.Equal("Q1b", Db.Scalar("SELECT vcrQuotationCode FROM crm_quotation WHERE intQuotationId = " + id));
            Assert.Equal("1|2", Counts("crm_quotation_product WHERE intQuotationId = " + id, "crm_quotation_tax WHERE intQuotationId = " + id));

            Assert.Equal(id, DLQuotation.DeleteRecord(changed, Many<QuotationProduct>(0), tax, ref ret, ref aff, ref err));
            // Converting GROUP_CONCAT to an int works only because a single quotation is left.
            Assert.Equal(other, Int("SELECT GROUP_CONCAT(intQuotationId) FROM crm_quotation"));
            // What remains are Q2's two products and one tax.
            Assert.Equal("2|1", Counts("crm_quotation_product", "crm_quotation_tax"));
        }

        [Fact]
        public void QuotationIsSavedWithTaxesAndExpenses()
        {
            CleanQuotes();
            Quatation_Tax[] taxes = Many<Quatation_Tax>(2);
            Quatation_Expenses[] expenses = Many<Quatation_Expenses>(1);
            int id = Dal_Quotation.AddRecord(Quote(1, "Q1"), Many<QuotationProduct>(1), taxes, expenses, ref ret, ref aff, ref err);
            int other = Dal_Quotation.AddRecord(Quote(2, "Q2"), Many<QuotationProduct>(1), taxes, expenses, ref ret, ref aff, ref err);
            Assert.Equal("0|0", ret + "|" + aff);
            // The same filters are counted before and after the modify.
            string rows = "crm_quotation_tax WHERE intQuotationId = " + id, expenseRows = "crm_quotation_expenses WHERE intQuotationId = " + id;
            Assert.Equal("2|1", Counts(rows, expenseRows));

            Quotation changed = Quote(1, "Q1b");
            changed.intQuotationId = id;
            // An empty expenses array removes the quotation's one expense row.
            Assert.Equal(id, Dal_Quotation.ModifyRecord(changed, Many<QuotationProduct>(1), Many<Quatation_Tax>(1), Many<Quatation_Expenses>(0), ref ret, ref aff, ref err));
            Assert.Equal("Q1b", Db.Scalar("SELECT vcrQuotationCode FROM crm_quotation WHERE intQuotationId = " + id));
            Assert.Equal("1|0", Counts(rows, expenseRows));

            Assert.Equal(id, Dal_Quotation.DeleteRecord(changed, Many<QuotationProduct>(0), Many<Quatation_Tax>(0), Many<Quatation_Expenses>(0), ref ret, ref aff, ref err));
            Assert.Equal(other, Int("SELECT GROUP_CONCAT(intQuotationId) FROM crm_quotation"));
            // Q2's own rows remain: 1 product, 2 taxes and 1 expense.
            Assert.Equal("1|2|1", Counts("crm_quotation_product", "crm_quotation_tax", "crm_quotation_expenses"));
        }

        [Fact]
        public void QuotationProductDetailsComeByEnquiryThroughBothClasses()
        {
            int acme = TwoLeads();
            // Both classes return one row per product of the enquiry, so Acme's two products give
            // two rows.
            foreach (DataSet ds in new[] { DLQuotation.GetQuotation(acme), Dal_Quotation.GetQuotation(acme) })
            {
                Assert.Equal(2, ds.Tables[0].Rows.Count);
                Assert.Equal(acme, Convert.ToInt32(ds.Tables[0].Rows[0]["EnquiryId"]));
            }
            // Without an id, all three product rows come back.
            Assert.Equal(3, DLQuotation.GetQuotation().Tables[0].Rows.Count);
            Assert.Equal(3, Dal_Quotation.GetQuotation().Tables[0].Rows.Count);
        }

        [Fact]
        public void VatComesByItemBrandAndSizeThroughBothClasses()
        {
            // This test inserts nothing, so the VAT rows it reads must already be in the database;
            // the triple (2, 1, 2) has no VAT row and gives an empty table.
            DataRow vat = One(DLQuotation.GetVat(1, 1, 2).Tables[0]);
            Assert.Equal("CST", vat["vcrVatType"]);
            Assert.Equal(2.00m, vat["numVatAmount"]);
            Assert.Equal(12.50m, One(Dal_Quotation.GetVat(1, 1, 1).Tables[0])["numVatAmount"]);
            Assert.Empty(DLQuotation.GetVat(2, 1, 2).Tables[0].Rows);
        }

        [Fact]
        public void QuotationSearchFiltersByEnquiryAndNullLevelsReadAsZero()
        {
            CleanQuotes();
            int acme = TwoLeads();
            int bolt = Int("SELECT EnquiryId FROM crm_enquiry WHERE CompanyName = 'Bolt'");
            int id = Dal_Quotation.AddRecord(Quote(acme, "Q1"), Many<QuotationProduct>(0), Many<Quatation_Tax>(0), Many<Quatation_Expenses>(0), ref ret, ref aff, ref err);
            // Bolt's quotation is inserted with plain SQL, leaving the approval levels and the
            // date null.
            Db.Exec("INSERT INTO crm_quotation (intEnquiryId, vcrQuotationCode, numGrandTotal) VALUES (" + bolt + ", 'Q2', 10)");

            QuotationSearchResult r = Assert.Single(DLQuotationSearch.SearchRecord(new QuotationSearch { intEnquiryId = acme }));
            // The result combines quotation columns with the enquiry's code and company name for
            // the same enquiry id.
            Assert.Equal(id + "|" + acme + "|E-Acme|Q1|2|Acme|" + 1500.5 + "|1|2|3|" + Day, string.Join("|", r.intQuotationId, r.intEnquiryId,
                r.vcrEnquiryCode, r.vcrQuotationCode, r.intTypeOfQuo, r.vcrCompanyName, r.numGrandTotal, r.intQuotationFirstLevel,
                r.intQuotationSecondLevel, r.intQuotationThirdLevel, r.dtQuotationDate));

            var all = DLQuotationSearch.SearchRecord(new QuotationSearch());
            Assert.Equal(2, all.Count);
            // all[1] is the plain-SQL row, whose null levels are read as 0, so their sum is 0.
            Assert.Equal(0, all[1].intQuotationFirstLevel + all[1].intQuotationSecondLevel + all[1].intQuotationThirdLevel);
        }

        private static void CleanOrders() => Clean("crm_sales_order", "crm_sales_order_drec", "crm_sales_order_add_drec", "crm_sales_order_incentive_user",
                "crm_sales_order_file", "crm_sales_order_item_parameter");

        /// <summary>
        /// The consignee, status, approval, user, expiry and company fields are the values the
        /// report search filters on.
        /// </summary>
        private static SalesOrder Order(int consignee, DateTime date) => new SalesOrder
        {
            dtSalesOrderDate = date, intConsignee_Id = consignee, SOStatus = 1, PendingApproveStatus = "P", intUserId = 8,
            ExpiryDays = 30, intCompany_Id = 1, intCompany_Accounting_Year_ID = 2, intLocation_ID = 3
        };

        private static SalesOrderDrec Line(int item, int size) => new SalesOrderDrec { intItemId = item, intSizeId = size };

        /// <summary>
        /// Every saved order also gets 1 additional row, 1 incentive user, 1 file and 2 item
        /// parameters.
        /// </summary>
        private void SaveOrder(SalesOrder so, params SalesOrderDrec[] lines)
        {
            DLSalesOrder.AddRecord(so, lines, Many<SalesOrderAddDrec_New>(1), Many<Ent_IncentiveUser>(1),
                Many<Get_fileupload>(1), Many<ItemParameterDetails>(2), ref ret, ref aff, ref err);
        }

        [Fact]
        public void SalesOrderIsAddedAndModifiedWithAllItsRows()
        {
            CleanOrders();
            SaveOrder(Order(11, Day), Line(1, 1), Line(2, 1));
            SaveOrder(Order(12, Day), Line(1, 1));
            Assert.Equal(0, ret);
            Assert.True(aff > 0);
            int id = Int("SELECT intSalesOrderId FROM crm_sales_order WHERE intConsignee_Id = 11");
            // The counts are for drec, add_drec, incentive_user, file and item_parameter of the
            // first order, in that order.
            Assert.Equal("2|1|1|1|2", Counts(Array.ConvertAll(new[] { "drec", "add_drec", "incentive_user", "file", "item_parameter" },
                t => "crm_sales_order_" + t + " WHERE intSalesOrderId = " + id)));

            SalesOrder changed = Order(11, Day);
            changed.intSalesOrderId = id;
            changed.SOStatus = 2;
            // The modify replaces the order's lines with a single item-3 line; empty arrays for
            // the other parts clear the first order's rows in those tables.
            DLSalesOrder.ModfiyRecord(changed, new[] { Line(3, 3) }, Many<SalesOrderAddDrec_New>(0), Many<Ent_IncentiveUser>(0),
                Many<Get_fileupload>(0), Many<ItemParameterDetails>(0), ref ret, ref aff, ref err);
            Assert.Equal(0, ret);
            Assert.Equal(2, Int("SELECT SOStatus FROM crm_sales_order WHERE intSalesOrderId = " + id));
            // Int reads a single value, so this also expects the modify to have left exactly one
            // line.
            Assert.Equal(3, Int("SELECT intItemId FROM crm_sales_order_drec WHERE intSalesOrderId = " + id));
            Assert.Equal(2, Count("crm_sales_order"));
            // Before the modify each order had 2 item parameters; the 2 left here belong to the
            // second order.
            Assert.Equal(2, Count("crm_sales_order_item_parameter"));
        }

        [Fact]
        public void SalesOrderReportSearchFiltersByEachNonZeroValue()
        {
            CleanOrders();
            SaveOrder(Order(11, Day), Line(1, 1));
            SalesOrder later = Order(12, Day.AddDays(10));
            later.PendingApproveStatus = "A";
            SaveOrder(later, Line(2, 5));

            Func<SOSearch, int> count = s => DLCommonSales.GetSOSearchResult(s).Tables[0].Rows.Count;
            Assert.Equal(2, count(new SOSearch()));
            Assert.Equal(12, Convert.ToInt32(DLCommonSales.GetSOSearchResult(new SOSearch { CustomerId = 12 }).Tables[0].Rows[0]["intConsignee_Id"]));
            // The window covers the later order's date, ten days after Day, but not Day itself.
            Assert.Equal(1, count(new SOSearch { FromDate = "2026-12-20", ToDate = "2026-12-24" }));
            // A ToDate equal to Day still includes the order dated Day.
            Assert.Equal(1, count(new SOSearch { ToDate = "2026-12-14" }));
            Assert.Equal(1, count(new SOSearch { Approval = "A" }));
            Assert.Equal(1, count(new SOSearch { ItemId = 1 }));
            // Size 5 picks the later order; the other three values are shared by both orders.
            Assert.Equal(1, count(new SOSearch { SizeId = 5, SOStatus = 1, ReportingId = 8, ExpiryDays = 30 }));
            Assert.Equal(2, count(new SOSearch { intCompanyID = 1, intCompany_Accounting_Year_ID = 2, intLocation_ID = 3 }));
            // No order was saved with location 4.
            Assert.Equal(0, count(new SOSearch { intLocation_ID = 4 }));
        }

        /// <summary>
        /// Checks the failure triple, then resets the fields to 0, 5 and "" so the next call has to
        /// write them again.
        /// </summary>
        private void AssertFailed(string message)
        {
            Assert.Equal(-2, ret);
            Assert.Equal(0, aff);
            Assert.Equal(message, err);
            ret = 0; aff = 5; err = "";
        }

        [Fact]
        public void WritesReportMinusTwoWhenTheDatabaseFails()
        {
            // The two quotation classes report "occured", while the other write methods report
            // "occur".
            const string occur = "System error occur contact admin", occured = "System error occured contact admin";
            aff = 5;
            Db.Offline(() =>
            {
                DLNewLead.AddRecord(new NewLead(), Many<Product>(1), ref ret, ref aff, ref err);
                AssertFailed(occur);
                // Client returns "" when the add fails.
                Assert.Equal("", Client("Acme", "Pune", 0));
                AssertFailed(occur);
                DLnewClientEntity.AddRecord1(new NewClientEntity(), new NewLead(), Many<Product>(0), Many<DestinationEntity>(0), new Customer(), ref ret, ref aff, ref err);
                AssertFailed(occur);
                Assert.Equal(0, DLQuotation.AddRecord(new Quotation(), Many<QuotationProduct>(0), Many<Quatation_Tax>(0), ref ret, ref aff, ref err));
                AssertFailed(occured);
                Assert.Equal(0, Dal_Quotation.AddRecord(new Quotation(), Many<QuotationProduct>(0), Many<Quatation_Tax>(0), Many<Quatation_Expenses>(0), ref ret, ref aff, ref err));
                AssertFailed(occured);
                // An order with no lines still goes down the failure path.
                SaveOrder(new SalesOrder());
                AssertFailed(occur);
                dlTask.AddRecord("admin", 1, new Task(), Many<CashBankDrecPending>(0), ref ret, ref aff, ref err);
                AssertFailed(occur);
            });
        }

        [Fact]
        public void ReadsGiveNullOrPassTheDatabaseFailureOn()
        {
            Db.Offline(() =>
            {
                // While the database is unavailable, these searches return null, not an empty
                // list.
                Assert.Null(SearchEnquiry.SearchRecord(new EnquirySearch()));
                Assert.Null(SearchEnquiry.GetEnquiry(1));
                Assert.Null(SearchEnquiry.SearchRecordTask(new EnquirySearch()));
                Assert.Null(DLQuotationSearch.SearchRecord(new QuotationSearch()));
                // These readers are expected to let the failure reach the caller, and each lambda
                // is handed to Db.Fails to check.
                Db.Fails(() => DLNewLead.GetNewLead(1), () => DLnewClientEntity.GetNewLead(1), () => DLQuotation.GetQuotation(1),
                    () => DLQuotation.GetVat(1, 1, 1), () => Dal_Quotation.GetQuotation(1), () => Dal_Quotation.GetVat(1, 1, 1),
                    () => dlTask.GetTask(1, 0, 0, 0, 0, ""), () => DLCommonSales.GetSOSearchResult(new SOSearch()));
            });
        }

        [Fact]
        public void NullArgumentsThrowBeforeTheTry()
        {
            // A null array is expected to throw NullReferenceException out of the call, rather
            // than produce the ret = -2 result seen when the database fails.
            Assert.Throws<NullReferenceException>(() => DLNewLead.AddRecord(new NewLead(), null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => DLnewClientEntity.AddRecord(new NewClientEntity(), new NewLead(), null, Many<DestinationEntity>(0), new Customer(), ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => DLnewClientEntity.AddRecord1(new NewClientEntity(), new NewLead(), Many<Product>(0), null, new Customer(), ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => DLQuotation.AddRecord(new Quotation(), Many<QuotationProduct>(0), null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => Dal_Quotation.AddRecord(new Quotation(), Many<QuotationProduct>(0), Many<Quatation_Tax>(0), null, ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => DLSalesOrder.AddRecord(new SalesOrder(), Many<SalesOrderDrec>(0), Many<SalesOrderAddDrec_New>(0), Many<Ent_IncentiveUser>(0), null, Many<ItemParameterDetails>(0), ref ret, ref aff, ref err));
            Assert.Throws<NullReferenceException>(() => dlTask.AddRecord("admin", 1, null, Many<CashBankDrecPending>(0), ref ret, ref aff, ref err));
            // A null search object throws the same way.
            Assert.Throws<NullReferenceException>(() => DLCommonSales.GetSOSearchResult(null));
        }
    }
}
