/*
 * Integration tests for the purchase data-access layer that write rows through the DAL classes and
 * then check the results with raw SQL and the DAL's own lookups. Each test first empties its
 * tables with Clean, then seeds rows through the private helpers (V, Enq, Qtn, Prod, Rate), which
 * fill every detail array with fixed placeholder values. The tests compare stored rows against
 * expected strings built with GROUP_CONCAT. The shared r, n and e fields are the ref outputs the
 * DAL methods report through. The last three tests run calls inside Db.Offline and check each
 * method's error return, error text and null-argument exception.
 */
using System;
using System.Data;
using System.Linq;
using CRM.Entity;
using Xunit;
using PC = CRM.Dal.DLPurchaseCommon;

namespace CRM.Dal.Tests.Purchase
{
    public class PurchaseTests
    {
        const string Sys = "System error occur contact admin";
        /// <summary>
        /// xUnit builds a new instance for each test, so these ref outputs start at 0, 0 and null
        /// in every test. Every helper below writes into these same fields, so each assertion on
        /// them reads the result of the most recent call.
        /// </summary>
        int r, n;
        string e;

        // Empties the tables whose names are like one of the patterns.
        static void Clean(params string[] like)
        {
            // The patterns go into a LIKE against the tables of the current schema, so
            // "pur_enquiry%" empties every table with that prefix. DELETE leaves auto-increment
            // counters running, which is why the tests compare generated ids relatively (id2 >
            // id1, id1 + 1) rather than to fixed numbers.
            foreach (string l in like)
                foreach (DataRow t in Db.Rows("SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME LIKE '" + l + "'").Rows)
                    Db.Exec("DELETE FROM " + t[0]);
        }

        /// <summary>
        /// Only the first result table is read, and ids keep the row order the DAL returned, so
        /// every array assertion also checks ordering.
        /// </summary>
        static int[] Ids(DataSet ds, string column = "intVendorId") => ds.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row[column])).ToArray();
        static int Count(string sql) => Convert.ToInt32(Db.Scalar(sql));
        static string Col(string sql) => Convert.ToString(Db.Scalar(sql));

        /// <summary>
        /// The creation date is parsed from a year-month-day string, which the date-range searches
        /// then filter on.
        /// </summary>
        static Vendor_Demo V(int id, int company, int item, string created) =>
            new Vendor_Demo { intVendorId = id, intCompany_Id = company, intItemId = item, dtCreatedDate = DateTime.Parse(created) };

        /// <summary>
        /// Seeds three vendors a month apart: 1 (company 1, item 7), 2 (company 1, item 8) and 3
        /// (company 2, item 7). Vendor 3 is the only company-2 vendor, which the per-company
        /// lookups rely on.
        /// </summary>
        void SaveVendors()
        {
            Clean("pur_vendor");
            All_Vendor.DLInsertUpdateRecord(new[] { V(1, 1, 7, "2026-01-10"), V(2, 1, 8, "2026-02-10"), V(3, 2, 7, "2026-03-10") }, ref n, ref r, ref e, "I");
        }

        static EnquiryRateVendor[] RV(params int[] vendors) => vendors.Select(v => new EnquiryRateVendor { intVendorId = v }).ToArray();

        // A client k and a destination k + 100 of client k + 200, and how they were stored.
        static NewClientEntity[] C(int k) => new[] { new NewClientEntity { intClientId = k } };
        static DestinationEntity[] Dest(int k) => new[] { new DestinationEntity { intDestinationId = k + 100, intClientId = k + 200 } };
        /// <summary>
        /// Yields "clients|destination:client" for the matching rows. For example, k = 42 gives
        /// "42|142:242". Because k depends on the vendor count, a re-save with a different count
        /// shows up as different numbers, which proves the old rows were replaced rather than
        /// appended.
        /// </summary>
        static string Stored(string where) => Col("SELECT GROUP_CONCAT(intClientId) FROM pur_enquiry_client WHERE " + where) + "|"
            + Col("SELECT GROUP_CONCAT(intDestinationId, ':', intClientId) FROM pur_enquiry_destination WHERE " + where);

        /// <summary>
        /// Sends one placeholder product (item 5), one new vendor named "New &amp; Co", one empty
        /// person, and a client and destination keyed by 40 + vendor count. Two vendors give client
        /// 42. Any op other than I, U or D makes no call at all.
        /// </summary>
        void Enq(string op, EnquiryRateMaster m, params int[] vendors)
        {
            var p = new[] { new EnquiryRateProduct { intItemId = 5 } };
            var nv = new[] { new EnquiryRateNewVendor { vcrVendorName = "New & Co" } };
            var c = C(40 + vendors.Length);
            var d = Dest(40 + vendors.Length);
            var ps = new[] { new EnquiryRatePersonsEntity() };
            if (op == "I") DLEnquiryRate.AddRecord(m, p, RV(vendors), nv, c, d, ps, ref r, ref n, ref e);
            if (op == "U") DLEnquiryRate.ModifyRecord(m, p, RV(vendors), nv, c, d, ps, ref r, ref n, ref e);
            if (op == "D") DLEnquiryRate.DeleteRecord(m, p, RV(vendors), nv, c, d, ps, ref r, ref n, ref e);
        }

        /// <summary>
        /// The client and destination key is location * 10 + vendor count, so location 3 with two
        /// vendors stores client 32 and destination 132 of client 232. The arguments 70, 9 and 1
        /// are fixed for every call.
        /// </summary>
        void Qtn(string op, EnquiryRateVendor[] v, int location)
        {
            var c = C(location * 10 + v.Length);
            var p = new[] { new EnquiryRatePersonsEntity() };
            var d = Dest(location * 10 + v.Length);
            if (op == "I") DLEnquiryRate.AddRecordQtn(v, c, p, d, 70, 9, location, 1, ref r, ref n, ref e);
            if (op == "U") DLEnquiryRate.ModifyRecordQtn(v, c, p, d, 70, 9, location, 1, ref r, ref n, ref e);
            if (op == "D") DLEnquiryRate.DeleteRecordQtn(v, c, p, d, 70, 9, location, 1, ref r, ref n, ref e);
        }

        /// <summary>
        /// A zero intPurchaseOrderId selects the add path, and any other value selects the update
        /// path. Each other detail array holds exactly one empty entry, so every saved order gets
        /// one used-scrap detail row.
        /// </summary>
        int Prod(PurchaseOrder po, params PurchaseOrderRawMaterial[] raw)
        {
            var d = new[] { new PurchaseOrderDrec() };
            var s = new[] { new PurchaseOrderScrap() };
            var a = new[] { new PurchaseOrderAccountNew() };
            var pm = new[] { new PurchaseOrderPackagingMaterial() };
            var um = new[] { new Used_ScrapDetails_Main() };
            var ud = new[] { new Used_ScrapDetails_Drec() };
            return po.intPurchaseOrderId == 0 ? DLPurchaseOrder.AddRecordForProdPO(po, d, s, a, raw, pm, um, ud, ref r, ref n, ref e)
                : DLPurchaseOrder.UpdateRecordForProdPO(po, d, s, a, raw, pm, um, ud, ref r, ref n, ref e);
        }

        /// <summary>
        /// "I" adds, "U" modifies, "RP" calls UpdateRecord, and any other op deletes. The tax row
        /// always carries brand 3, which the GetVat lookups later query.
        /// </summary>
        int Rate(string op, RateMaster m, int item, int size)
        {
            var p = new[] { new RateProduct { intItemId = item, intSizeId = size } };
            var t = new[] { new RateFitting_Tax { intItemId = item, intBrandId = 3, intSizeId = size } };
            var x = new[] { new RateFitting_Expenses() };
            return op == "I" ? DLRateFitting.AddRecord(m, p, t, x, ref r, ref n, ref e)
                : op == "U" ? DLRateFitting.ModifyRecord(m, p, t, x, ref r, ref n, ref e)
                : op == "RP" ? DLRateFitting.UpdateRecord(m, p, t, x, ref r, ref n, ref e)
                : DLRateFitting.DeleteRecord(m, p, t, x, ref r, ref n, ref e);
        }

        [Fact]
        public void VendorsAreSavedAndSearchedByDateAndItem()
        {
            SaveVendors();
            // These sentinel values show that a successful vendor save leaves the r and e outputs
            // untouched.
            r = 5; e = "kept";
            Assert.Equal("success", All_Vendor.DLInsertUpdateRecord(new[] { V(2, 1, 7, "2026-02-10") }, ref n, ref r, ref e, "U"));
            Assert.Equal((5, "kept"), (r, e));
            // After the update, vendor 2 moved from item 8 to item 7, so all three vendors are on
            // item 7.
            Assert.Equal("1:1:7,2:1:7,3:2:7", Col("SELECT GROUP_CONCAT(intVendorId, ':', intCompany_Id, ':', intItemId ORDER BY intVendorId) FROM pur_vendor"));
            // The upper bound is inclusive: vendor 2, created exactly on the end day, is returned.
            Assert.Equal(new[] { 1, 2 }, Ids(PC.GetNewVendorList("2026-01-01", "2026-02-10", 7)));
            // The from-date is read day-first (1 February), and an empty to-date means no upper
            // limit, so vendors 2 and 3 are returned.
            Assert.Equal(new[] { 2, 3 }, Ids(PC.GetNewVendorList("01/02/2026", "", 7)));
            // Vendor 2 was moved off item 8, so nothing matches. The empty date strings impose no
            // date filter.
            Assert.Empty(Ids(PC.GetNewVendorList("", "", 8)));
        }

        [Fact]
        public void ItemsAreSavedListedAndLoadedById()
        {
            Clean("pur_item");
            Item_Entity[] items = {
                new Item_Entity { intItem_Master_Id = 1, intCompany_Id = 10, vcrItem_Name = "Steel rod", intPurchase = 1 },
                new Item_Entity { intItem_Master_Id = 2, intCompany_Id = 10, vcrItem_Name = "Copper wire" },
                new Item_Entity { intItem_Master_Id = 3, intCompany_Id = 20, vcrItem_Name = "Steel plate", intPurchase = 1 } };
            Assert.Equal("success", Dal_Item.DLInsertUpdate(items, ref n, ref e, ref r, "I"));
            items[1].vcrItem_Name = "Copper & cable";
            // Updates one existing row by key. The row count afterwards is still three.
            Assert.Equal("success", Dal_Item.DLInsertUpdate(new[] { items[1] }, ref n, ref e, ref r, "U"));
            Assert.Equal(3, Count("SELECT COUNT(*) FROM pur_item"));

            const string id = "intItem_Master_Id";
            ItemsDal dal = new ItemsDal();
            Assert.Equal(new[] { 1, 2 }, Ids(dal.getDetails(new getItem { intCompany_Id = 10 }), id));
            // The name filter matches on a partial name, so "Steel" finds both steel items across
            // companies.
            Assert.Equal(new[] { 1, 3 }, Ids(dal.getDetails(new getItem { vcrItem_Name = "Steel" }), id));
            Assert.Equal(new[] { 3 }, Ids(dal.getDetails(new getItem { intCompany_Id = 20, intPurchase = 1 }), id));
            // The lookup needs the item's own company. The renamed value, ampersand included, is
            // read back unchanged.
            Assert.Equal("Copper & cable", DL_GetItemDetailsFromID.GetItemDetails(2, 10).Tables[0].Rows[0]["vcrItem_Name"]);
            Assert.Empty(Ids(DL_GetItemDetailsFromID.GetItemDetails(2, 20), id));
        }

        [Fact]
        public void QuotationVendorsAreSavedAndBoundByQuotation()
        {
            SaveVendors();
            Clean("pur_quotation_vendor");
            PC.DBInsert_QuotationVendor(new[] {
                new QuotationVendor { intQuotationId = 50, intVendorId = 1 }, new QuotationVendor { intQuotationId = 50, intVendorId = 3 },
                new QuotationVendor { intQuotationId = 51, intVendorId = 2 } }, ref r, ref n, ref e);
            // Unlike the vendor save, this insert sets r to 0 and e to an empty string on success.
            Assert.Equal((0, ""), (r, e));
            // The second argument filters by the vendor's company. Quotation 50 holds vendors 1
            // (company 1) and 3 (company 2), so each company sees one vendor.
            Assert.Equal(new[] { 1 }, Ids(PC.GetVendorsByQuotation(50, 1)));
            Assert.Equal(new[] { 3 }, Ids(PC.GetVendorsByQuotation(50, 2)));
            Assert.Equal(new[] { 2 }, Ids(PC.GetVendorsByQuotation(51, 1)));
        }

        [Fact]
        public void EnquiryVendorMailsAreSaved()
        {
            Clean("pur_enquiry_vendor_mail");
            PC.DBInsert_EnquiryVendorMail(new[] {
                new EnquiryVendorMail { intEnquiryId = 40, intVendorId = 1 }, new EnquiryVendorMail { intEnquiryId = 40, intVendorId = 2 } }, ref r, ref n, ref e);
            Assert.Equal(0, r);
            Assert.Equal("40:1,40:2", Col("SELECT GROUP_CONCAT(intEnquiryId, ':', intVendorId ORDER BY intVendorId) FROM pur_enquiry_vendor_mail"));
        }

        [Fact]
        public void SalesEnquiriesAreSearchedByCodeAndDate()
        {
            Clean("crm_enquiry%");
            DLNewLead.AddRecord(new NewLead { vcrEnquiryCode = "ENQ-1", dtEnquiryDate = new DateTime(2026, 3, 5) }, new Product[0], ref r, ref n, ref e);
            DLNewLead.AddRecord(new NewLead { vcrEnquiryCode = "ENQ-2", dtEnquiryDate = new DateTime(2026, 2, 1) }, new Product[0], ref r, ref n, ref e);
            // The two leads get consecutive ids, so ENQ-2 is id1 + 1.
            int id1 = Count("SELECT MIN(EnquiryId) FROM crm_enquiry");
            Assert.Equal(new[] { id1, id1 + 1 }, Ids(PC.GetSalesEnqSearchDetail("ENQ", "", ""), "EnquiryId"));
            // The from-date is read day-first (1 March), which excludes the lead dated in
            // February.
            Assert.Equal(new[] { id1 }, Ids(PC.GetSalesEnqSearchDetail("ENQ", "01/03/2026", ""), "EnquiryId"));
            // The third argument is an inclusive to-date: ENQ-2, dated exactly on that day, is
            // still found.
            Assert.Equal(new[] { id1 + 1 }, Ids(PC.GetSalesEnqSearchDetail("ENQ-2", "", "2026-02-01"), "EnquiryId"));
        }

        [Fact]
        public void EnquiryRatesAreSavedSearchedAndDeleted()
        {
            SaveVendors();
            Clean("pur_enquiry%");
            var m1 = new EnquiryRateMaster { vcrEnquiryCode = "ENQ-1", dtEnquiryDate = new DateTime(2026, 3, 5), intCompany_Id = 1, intCompany_Accounting_Year_ID = 9 };
            Enq("I", m1, 1, 2);
            // Taking MAX right after each insert picks up the new enquiry's id.
            int id1 = Count("SELECT MAX(intEnquiryId) FROM pur_enquiry");
            Enq("I", new EnquiryRateMaster { vcrEnquiryCode = "ENQ-2", dtEnquiryDate = new DateTime(2026, 4, 1), intCompany_Id = 2, intCompany_Accounting_Year_ID = 9 }, 3);
            int id2 = Count("SELECT MAX(intEnquiryId) FROM pur_enquiry");
            Assert.Equal(0, r);
            Assert.Equal("New & Co", Col("SELECT vcrVendorName FROM pur_enquiry_new_vendor WHERE intEnquiryId = " + id1));
            // The first enquiry was saved with two vendors, so its key is 42.
            Assert.Equal("42|142:242", Stored("intEnquiryId = " + id1));

            const string id = "intEnquiryId";
            Assert.Equal(new[] { 1, 2 }, Ids(PC.GetVendorsByEnquiry(id1, 1)));
            // Vendors 1 and 2 both belong to company 1, so company 2 sees none.
            Assert.Empty(Ids(PC.GetVendorsByEnquiry(id1, 2)));
            Assert.Equal(new[] { id1 }, Ids(PC.GetEnqQtnSearchDetail("ENQ", "2026-03-01", "2026-03-31", 1, 9), id));
            Assert.Equal(new[] { id2 }, Ids(PC.GetEnqQtnSearchDetail("", "", "", 2, 9), id));
            // The fifth argument filters by the accounting year, so year 8 matches nothing.
            Assert.Empty(Ids(PC.GetEnqQtnSearchDetail("", "", "", 1, 8), id));

            m1.intEnquiryId = id1;
            // The update replaces the vendor list with vendor 3 and the client and destination
            // rows with key 41, the key for one vendor.
            Enq("U", m1, 3);
            Assert.Equal(new[] { 3 }, Ids(PC.GetVendorsByEnquiry(id1, 2)));
            Assert.Equal("41|141:241", Stored("intEnquiryId = " + id1));
            Enq("D", m1);
            Assert.Equal(0, r);
            // Deleting enquiry id1 leaves only ENQ-2 in the master table and removes its vendor
            // rows.
            Assert.Equal("ENQ-2", Col("SELECT GROUP_CONCAT(vcrEnquiryCode) FROM pur_enquiry"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM pur_enquiry_vendor WHERE intEnquiryId = " + id1));
        }

        [Fact]
        public void QuotationListsAreSavedPerScopeAndFoundAsVendors()
        {
            SaveVendors();
            Clean("pur_enquiry%");
            Qtn("I", RV(1, 2), 3);
            Qtn("I", RV(3), 4);
            Assert.Equal(0, r);
            // The lookup arguments are quotation 70, company 1, location 3 and year 9. They match
            // the fixed 70, 9 and 1 that Qtn passes and the location given.
            Assert.Equal(new[] { 1, 2 }, Ids(PC.GetVendors(70, 1, 3, 9)));
            Assert.Equal(new[] { 3 }, Ids(PC.GetVendors(70, 1, 4, 9)));
            Assert.Empty(Ids(PC.GetVendors(70, 1, 3, 8)));

            // Each location keeps its own client and destination rows. Location 3 was saved with
            // two vendors, so its key is 32.
            Assert.Equal("32|132:232", Stored("intLocation_Id = 3"));
            Qtn("U", RV(2), 3);
            Assert.Equal(new[] { 2 }, Ids(PC.GetVendors(70, 1, 3, 9)));
            // Modifying location 3 with one vendor replaces its rows with key 31 and leaves
            // location 4 untouched.
            Assert.Equal("31|131:231", Stored("intLocation_Id = 3"));
            Qtn("D", RV(), 3);
            Assert.Empty(Ids(PC.GetVendors(70, 1, 3, 9)));
            Assert.Equal(new[] { 3 }, Ids(PC.GetVendors(70, 1, 4, 9)));
            // Deleting location 3 removes only its client rows, so quotation 70 keeps just
            // location 4.
            Assert.Equal("4", Col("SELECT GROUP_CONCAT(intLocation_Id) FROM pur_enquiry_client WHERE intQuotationId = 70"));
        }

        [Fact]
        public void RateFittingIsSavedModifiedUpdatedAndDeleted()
        {
            Clean("pur_rate%");
            var m = new RateMaster { intQuotationID = 80, intVendorId = 1 };
            int id = Rate("I", m, 5, 1);
            Assert.True(id > 0);
            m.intRateMasterId = id;
            // Modify keeps the same master id and replaces its product row, so the join finds a
            // single row with item 6, size 2.
            Assert.Equal(id, Rate("U", m, 6, 2));
            Assert.Equal("80:1:6:2", Col("SELECT CONCAT(intQuotationID, ':', intVendorId, ':', intItemId, ':', intSizeId) FROM pur_rate_master JOIN pur_rate_product USING (intRateMasterId)"));
            Assert.Equal(id, Rate("RP", m, 7, 1));
            // The "RP" path rewrites the tax row too, now item 7, size 1.
            Assert.Equal("7:1", Col("SELECT CONCAT(intItemId, ':', intSizeId) FROM pur_rate_tax WHERE intRateMasterId = " + id));
            Assert.Equal(id, Rate("D", m, 7, 1));
            Assert.Equal(0, r);
            // Delete still returns the id, and it removes both the master row and its expense
            // rows.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM pur_rate_master") + Count("SELECT COUNT(*) FROM pur_rate_expenses"));
        }

        [Fact]
        public void RateFittingIsReadByQuotationItemAndTax()
        {
            Clean("pur_rate%", "pur_item");
            Dal_Item.DLInsertUpdate(new[] { new Item_Entity { intItem_Master_Id = 5, vcrItem_Name = "Bolt" } }, ref n, ref e, ref r, "I");
            int id1 = Rate("I", new RateMaster { intQuotationID = 80, intVendorId = 1 }, 5, 1);
            int id2 = Rate("I", new RateMaster { intQuotationID = 80, intVendorId = 2 }, 5, 1);
            int id3 = Rate("I", new RateMaster { intQuotationID = 81, intVendorId = 1 }, 6, 2);

            const string id = "intRateMasterId";
            Assert.Equal(new[] { id1, id2 }, Ids(DLRateFitting.GetQuotation(80), id));
            // Calling with no quotation returns every rate master.
            Assert.Equal(new[] { id1, id2, id3 }, Ids(DLRateFitting.GetQuotation(), id));
            // The lookup matches item, brand and size together. Item 5 was only saved with size 1,
            // so item 5 with size 2 finds nothing.
            Assert.Equal(new[] { id3 }, Ids(DLRateFitting.GetVat(6, 3, 2), id));
            Assert.Empty(Ids(DLRateFitting.GetVat(5, 3, 2), id));
            DataSet items = PC.GetPurchase_QuotationProducts(80);
            // Two rate masters on quotation 80 share item 5, yet the item is listed once, with its
            // name taken from pur_item.
            Assert.Equal(new[] { 5 }, Ids(items, "intItemId"));
            Assert.Equal("Bolt", items.Tables[0].Rows[0]["vcrItem_Name"]);
            Assert.Equal(new[] { 1, 2 }, Ids(PC.GetPurchase_ProductVendors(80, 5, 1)));
            // Vendors are filtered by quotation as well as item and size. Quotation 81 has no item
            // 5.
            Assert.Empty(Ids(PC.GetPurchase_ProductVendors(81, 5, 1)));
        }

        [Fact]
        public void RateSelectionsAreInserted()
        {
            Clean("pur_rate_selection%");
            var details = new[] { new BestRate_VendorProductAlloted(), new BestRate_VendorProductAlloted() };
            int id1 = DLRateSelection.AddRecord(new BestRateSelectionMaster(), details, ref r, ref n, ref e);
            int id2 = DLRateSelection.AddRecord(new BestRateSelectionMaster(), details.Take(1).ToArray(), ref r, ref n, ref e);
            Assert.Equal(0, r);
            Assert.True(id2 > id1);
            // Each detail element becomes one row tagged with its master's id. Two details and
            // then one give id1, id1, id2.
            Assert.Equal(id1 + "," + id1 + "," + id2, Col("SELECT GROUP_CONCAT(intRateSelectionId ORDER BY intRateSelectionId) FROM pur_rate_selection_vendor"));
        }

        [Fact]
        public void PurchaseOrdersAreAddedAndUpdated()
        {
            Clean("pur_p%");
            var po = new PurchaseOrder();
            var drec = new[] { new PurchaseOrderDrec(), new PurchaseOrderDrec() };
            var tax = new[] { new PurchaseOrderExpenses_Tax() };
            var para = new[] { new ItemParameterDetails { intParameterId = 6 } };
            int id1 = DLPurchaseOrder.AddRecord(po, drec, tax, para, ref r, ref n, ref e);
            // Both orders come from the same po object, so AddRecord does not write the new id
            // back into it. Otherwise the test could not get a second, larger id.
            int id2 = DLPurchaseOrder.AddRecord(po, drec, tax, para, ref r, ref n, ref e);
            Assert.True(id2 > id1);
            po.intPurchaseOrderId = id1;
            para[0].intParameterId = 8;
            Assert.Equal(id1, DLPurchaseOrder.UpdateRecord(po, drec.Take(1).ToArray(), tax, para, ref r, ref n, ref e));
            Assert.Equal(0, r);
            // The update replaced the two detail rows of id1 with one, so id1 appears once and id2
            // twice.
            Assert.Equal(id1 + "," + id2 + "," + id2, Col("SELECT GROUP_CONCAT(intPurchaseOrderId ORDER BY intPurchaseOrderId) FROM pur_po_drec"));
            // The parameter array was changed to 8 only before the update. Order id2 keeps the 6
            // it was saved with, and id1 now has 8.
            Assert.Equal(id1 + ":8," + id2 + ":6", Col("SELECT GROUP_CONCAT(intPurchaseOrderId, ':', intParameterId ORDER BY intPurchaseOrderId) "
                + "FROM pur_purchase_order JOIN pur_po_item_parameter USING (intPurchaseOrderId)"));
        }

        [Fact]
        public void ProductionPurchaseOrdersAreAddedAndUpdated()
        {
            Clean("pur_p%");
            var po = new PurchaseOrder();
            var raw = new PurchaseOrderRawMaterial();
            int id1 = Prod(po, raw, raw);
            // The second call goes down the add path again because AddRecordForProdPO leaves
            // po.intPurchaseOrderId at 0. If it stored the new id, this call would update id1
            // instead.
            int id2 = Prod(po, raw, raw);
            Assert.True(id2 > id1);
            po.intPurchaseOrderId = id1;
            Assert.Equal(id1, Prod(po, raw));
            Assert.Equal(0, r);
            Assert.Equal(id1 + "," + id2 + "," + id2, Col("SELECT GROUP_CONCAT(intPurchaseOrderId ORDER BY intPurchaseOrderId) FROM pur_po_raw_material"));
            // Each order has one used-scrap detail row even after the update, so the update
            // replaces these rows rather than adding to them.
            Assert.Equal(id1 + "," + id2, Col("SELECT GROUP_CONCAT(intPurchaseOrderId ORDER BY intPurchaseOrderId) FROM pur_po_used_scrap_drec"));
        }

        [Fact]
        public void RequisitionsAreAddedAndUpdated()
        {
            Clean("pur_requistion%");
            var pr = new PurchaseRequistion();
            var products = new[] { new PurchaseRequistionProduct(), new PurchaseRequistionProduct() };
            int id1 = DLPurchaseRequistion.AddRecord(pr, products, ref r, ref n, ref e);
            int id2 = DLPurchaseRequistion.AddRecord(pr, products.Take(1).ToArray(), ref r, ref n, ref e);
            Assert.True(id2 > id1);
            pr.intRequistionId = id1;
            // Updating with an empty product list removes all of id1's product rows, but keeps its
            // master row.
            Assert.Equal(id1, DLPurchaseRequistion.UpdateRecord(pr, new PurchaseRequistionProduct[0], ref r, ref n, ref e));
            Assert.Equal(0, r);
            Assert.Equal(id2 + "", Col("SELECT GROUP_CONCAT(intRequistionId) FROM pur_requistion_product"));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM pur_requistion"));
        }

        [Fact]
        public void DocumentNumbersFollowTheNumbersGiven()
        {
            Clean("pur_auto_id");
            var po = new AutoGenerateID { vcrDocumentType = "PO", vcrPrefix = "PO/", intCompany_Id = 1 };
            Assert.Equal("PO/1", DLGetAutoGenerateID.getAutoGenerateID(po));
            Assert.Equal("PO/2", DLGetAutoGenerateID.getAutoGenerateID(po));
            // Counters are kept per company. A missing prefix yields the bare number.
            Assert.Equal("1", DLGetAutoGenerateID.getAutoGenerateID(new AutoGenerateID { vcrDocumentType = "PO", intCompany_Id = 2 }));
            // Each document type has its own counter, so the first PR for company 1 starts at 1
            // while the PO counter continues.
            Assert.Equal("PR1", DLGetAutoGenerateID.getAutoGenerateID(new AutoGenerateID { vcrDocumentType = "PR", vcrPrefix = "PR", intCompany_Id = 1 }));
            Assert.Equal("PO/3", DLGetAutoGenerateID.getAutoGenerateID(po));
        }

        [Fact]
        public void CommonLookupsReturnNullAndInsertsMinus2WhenTheDatabaseFails()
        {
            Db.Offline(() =>
            {
                Assert.Null(PC.GetVendors(1, 1, 1, 1));
                Assert.Null(PC.GetVendorsByQuotation(1, 1));
                Assert.Null(PC.GetVendorsByEnquiry(1, 1));
                Assert.Null(PC.GetEnqQtnSearchDetail("", "", "", 1, 1));
                Assert.Null(PC.GetPurchase_QuotationProducts(1));
                Assert.Null(PC.GetPurchase_ProductVendors(1, 1, 1));
                Assert.Null(PC.GetNewVendorList("", "", 1));
                Assert.Null(PC.GetSalesEnqSearchDetail("", "", ""));
                // The sentinel 9 shows that the failing insert resets n to 0.
                n = 9;
                PC.DBInsert_QuotationVendor(new QuotationVendor[0], ref r, ref n, ref e);
                Assert.Equal((-2, 0, Sys), (r, n, e));
                PC.DBInsert_EnquiryVendorMail(new EnquiryVendorMail[0], ref r, ref n, ref e);
                Assert.Equal((-2, Sys), (r, e));
            });
            // Outside the Offline block, a null array is not caught and surfaces as
            // NullReferenceException.
            Assert.Throws<NullReferenceException>(() => PC.DBInsert_QuotationVendor(null, ref r, ref n, ref e));
            Assert.Throws<NullReferenceException>(() => PC.DBInsert_EnquiryVendorMail(null, ref r, ref n, ref e));
        }

        [Fact]
        public void SavesReturn0AndMinus2WhenTheDatabaseFails()
        {
            var po = new PurchaseOrder();
            var drec = new PurchaseOrderDrec[0];
            var tax = new PurchaseOrderExpenses_Tax[0];
            var para = new ItemParameterDetails[0];
            Db.Offline(() =>
            {
                Assert.Equal(0, DLPurchaseOrder.AddRecord(po, drec, tax, para, ref r, ref n, ref e));
                Assert.Equal((-2, Sys), (r, e));
                // A non-zero id sends Prod down the update path, which also returns 0 on failure.
                Assert.Equal(0, Prod(new PurchaseOrder { intPurchaseOrderId = 1 }));
                Assert.Equal((-2, Sys), (r, e));
                Assert.Equal(0, DLPurchaseRequistion.AddRecord(new PurchaseRequistion(), new PurchaseRequistionProduct[0], ref r, ref n, ref e));
                Assert.Equal((-2, Sys), (r, e));
                Assert.Equal(0, DLRateSelection.AddRecord(new BestRateSelectionMaster(), new BestRate_VendorProductAlloted[0], ref r, ref n, ref e));
                Assert.Equal((-2, Sys), (r, e));
                Assert.Equal(0, Rate("I", new RateMaster(), 1, 1));
                // The rate-fitting path reports its own wording, so Sys cannot be reused here.
                Assert.Equal((-2, "System error occured contact admin"), (r, e));
                Db.Fails(() => DLRateFitting.GetQuotation(1), () => DLRateFitting.GetVat(1, 1, 1));
                Enq("I", new EnquiryRateMaster());
                Assert.Equal((-2, Sys), (r, e));
                Qtn("I", RV(), 1);
                Assert.Equal((-2, Sys), (r, e));
            });
            Assert.Throws<NullReferenceException>(() => DLPurchaseOrder.AddRecord(po, null, tax, para, ref r, ref n, ref e));
            // This po still has id 0, so Prod takes the add path with a null raw-material array.
            Assert.Throws<NullReferenceException>(() => Prod(po, null));
            Assert.Throws<NullReferenceException>(() => DLPurchaseRequistion.UpdateRecord(null, new PurchaseRequistionProduct[0], ref r, ref n, ref e));
            Assert.Throws<NullReferenceException>(() => DLRateSelection.AddRecord(new BestRateSelectionMaster(), null, ref r, ref n, ref e));
            Assert.Throws<NullReferenceException>(() => Rate("D", null, 1, 1));
            Assert.Throws<NullReferenceException>(() => Enq("U", null));
            Assert.Throws<NullReferenceException>(() => Qtn("D", null, 1));
        }

        [Fact]
        public void VendorItemAndNumberJobsOnFailure()
        {
            SaveVendors();
            // Re-inserting vendor 1 returns null and puts the database error text after a fixed
            // prefix.
            Assert.Null(All_Vendor.DLInsertUpdateRecord(new[] { V(1, 1, 7, "2026-01-10") }, ref n, ref r, ref e, "I"));
            Assert.Equal(-2, r);
            Assert.StartsWith("System Error :Duplicate entry", e);
            Assert.Null(All_Vendor.DLInsertUpdateRecord(null, ref n, ref r, ref e, "I"));
            // A null array is caught here rather than thrown, with a lower-case generic message.
            Assert.Equal((-2, "system error occur contact admin"), (r, e));

            Clean("pur_item");
            var item = new[] { new Item_Entity { intItem_Master_Id = 1 } };
            Dal_Item.DLInsertUpdate(item, ref n, ref e, ref r, "I");
            Assert.Null(Dal_Item.DLInsertUpdate(item, ref n, ref e, ref r, "I"));
            Assert.Equal(-2, r);
            // The item DAL joins its prefix to the database error text without a separator.
            Assert.StartsWith("system errorDuplicate entry", e);
            Db.Offline(() =>
            {
                Assert.Null(Dal_Item.DLInsertUpdate(item, ref n, ref e, ref r, "I"));
                Assert.Equal((-2, "system error occur contact admin"), (r, e));
                // getDetails does not catch the failure, unlike the other lookups, so the
                // exception reaches the caller.
                Assert.ThrowsAny<Exception>(() => new ItemsDal().getDetails(new getItem()));
                Db.Fails(() => DL_GetItemDetailsFromID.GetItemDetails(1, 1));
                Assert.Null(DLGetAutoGenerateID.getAutoGenerateID(new AutoGenerateID()));
            });
            // A null argument is not caught and surfaces as NullReferenceException.
            Assert.Throws<NullReferenceException>(() => DLGetAutoGenerateID.getAutoGenerateID(null));
        }
    }
}
