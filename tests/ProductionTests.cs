/*
 * Integration tests for the production data-access classes, run against a live test database
 * through the Db helper. A typical test empties the prod_ tables it checks with Clean, then saves
 * rows through the class under test using the small builder and save helpers below. It then reads
 * the stored state back with raw SQL or the class's own readers, joining values into comma strings
 * so one assertion covers a whole result. The tests share one database, so they rely on the
 * assembly-wide setting that turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CRM.Entity;
using Xunit;

namespace CRM.Dal.Tests.Production
{
    /// <summary>
    /// xUnit builds a new instance for each test, so retVal, affected and error start at 9, 9 and
    /// "x" in every test; the static helpers hold no state, so the database is the only thing tests
    /// share.
    /// </summary>
    public class ProductionTests
    {
        private static readonly DateTime Jan5 = new DateTime(2026, 1, 5);
        // The ref arguments of the static saves, set to see them reset.
        private int retVal = 9, affected = 9;
        private string error = "x";

        /// <summary>
        /// Prefixes each name with prod_ and sends all deletes as one batch, e.g. Clean("batch",
        /// "batch_item") runs "DELETE FROM prod_batch;DELETE FROM prod_batch_item;".
        /// </summary>
        private static void Clean(params string[] tables) => Db.Exec(string.Concat(tables.Select(t => "DELETE FROM prod_" + t + ";")));

        /// <summary>
        /// Reads the first cell as an int; when the query returns no row, Scalar gives null and
        /// Convert.ToInt32 turns that into 0.
        /// </summary>
        private static int N(string sql) =>
            Convert.ToInt32(Db.Scalar(sql));

        private static string S(string sql) =>
            Convert.ToString(Db.Scalar(sql));

        // Each table's row count for one key, e.g. "1,2,1".
        private static string Counts(string key, int id, string[] tables) =>
            string.Join(",", tables.Select(t => N($"SELECT COUNT(*) FROM prod_{t} WHERE {key} = {id}")));

        /// <summary>
        /// The order of each array fixes the order of the numbers in a Counts string, so the
        /// expected strings in the tests follow these lists position by position.
        /// </summary>
        private static readonly string[] BomTables = { "bom", "bom_product", "bom_process", "bom_process_material", "bom_process_scrap", "bom_package" };
        private static readonly string[] ProcessTables = { "process", "process_costfactor", "process_unit", "process_formula", "process_final_formula" };
        private static readonly string[] VendorTables = { "vendor_process", "vendor_process_cf", "vendor_process_unit", "vendor_process_formula" };
        private static readonly string[] RejectTables = { "rrip_main", "rrip_drec", "rrip_accdrec", "rrip_crdrnote", "rrip_pakage" };
        private static readonly string[] InspectionTables = { "inspection", "inspection_drec", "inspection_faulty", "inspection_account_drec", "inspection_faulty_account_drec" };

        /// <summary>
        /// Joins one column's values in the table's row order, so expectations such as "7,8" depend
        /// on the order the reader returns.
        /// </summary>
        private static string Col(DataTable t, string column) =>
            string.Join(",", t.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])));

        /// <summary>
        /// Joins pairs as key:value in the dictionary's enumeration order, e.g. {3:"Litre"} gives
        /// "3:Litre".
        /// </summary>
        private static string D(Dictionary<int, string> d) => string.Join(",", d.Select(p => p.Key + ":" + p.Value));

        /// <summary>
        /// Returns n default-constructed entities; n = 0 gives an empty array, not null, which the
        /// saves accept, unlike the null arguments tested at the end.
        /// </summary>
        private static T[] Arr<T>(int n) where T : new() =>
            Enumerable.Range(0, n).Select(_ => new T()).ToArray();

        /// <summary>
        /// Every BOM gets quantity 2.5 and company 1, and its product code is "P" plus the item id,
        /// which getProcessItems later returns as the item's value.
        /// </summary>
        private static BillOfMaterial_Ent Bom(int id, string code, int item, int size) =>
            new BillOfMaterial_Ent { intBOMID = id, vcrBOMID = code, vcrBOMName = "BOM" + code, intItemId = item, intSizeId = size, numQuantity = 2.5m, intCompanyID = 1, vcrProductCode = "P" + item, dtDate = Jan5 };

        /// <summary>
        /// Sends a variable number of product rows but one process row (with the given process id)
        /// and one each of material, scrap and package. The result is the BOM id: a new id on
        /// insert, the given id on update or delete.
        /// </summary>
        private static int SaveBom(string op, BillOfMaterial_Ent b, int products, int process) =>
            new BillOfMaterial_Dal().DB_operation_InsertUpdate(op, b, Arr<BillOfMaterialProductDrec>(products),
                new[] { new BOMProcess { intProcessId = process } }, Arr<BOMProcessMaterial>(1), Arr<BOMProcessScrap>(1), Arr<BOMPackageDetails>(1));

        private static ProductionProcess_Ent Proc(int id, string code, int company) =>
            new ProductionProcess_Ent { intProcessId = id, vcrProcess = code, vcrProcessName = "Proc" + code, intCompany_Id = company, intMaxDaysRequired = 3, dtAdd_Date = Jan5 };

        /// <summary>
        /// Saves one cost factor, two unit conditions with factor and factor + 1, two formulas and
        /// an empty final formula, so factor 7 stores units 7 and 8 and Counts gives "1,1,2,2,1".
        /// </summary>
        private static int SaveProcess(string op, ProductionProcess_Ent p, int factor) =>
            new Process_Dal().DB_operation_InsertUpdate(op, p, Arr<ProcessCostFactors>(1),
                new[] { new ProcessUnitCondition { intCostFactorId = factor }, new ProcessUnitCondition { intCostFactorId = factor + 1 } },
                Arr<Process_Formula>(2), 0, new Final_Formula());

        /// <summary>
        /// Cost centre 4, company 1, location 2 and accounting year 3 are the values the stock
        /// filter and the getBatch key match against.
        /// </summary>
        private static BatchProcess Batch(int id, string code, int bom, decimal qty, DateTime start) =>
            new BatchProcess { intBatchProcessID = id, vcrBatchProcessID = code, vcrProcessBatchName = "Batch" + code, intBOMID = bom, intProdManufacured = 10, numQuantity = qty, intCostCenterID = 4, dtStartDate = start, intCompanyID = 1, intLocationID = 2, intCompanyAccountingYearID = 3 };

        private static int SaveBatch(string op, BatchProcess b, int items) =>
            new ProductionBatch_Dal().DB_operation_InsertUpdate(op, b, Arr<BatchProcessItemDrec>(items));

        /// <summary>
        /// The process-type table has no process key, so it is cleared here rather than through
        /// Counts' list.
        /// </summary>
        private static void CleanProcesses() => Clean(ProcessTables.Append("process_type").ToArray());

        [Fact]
        public void BomIsSavedUpdatedAndDeletedWithItsDetailRows()
        {
            Clean(BomTables);
            // Two products, so the product table holds two rows for this BOM and every other
            // detail table one.
            int a = SaveBom("I", Bom(0, "1", 10, 3), 2, 5);
            int b = SaveBom("I", Bom(0, "2", 11, 3), 1, 6);
            // The stored quantity reads back with three decimals, which is why 2.5 appears as
            // 2.500.
            Assert.Equal("BOM1:10:2.500,BOM2:11:2.500", S("SELECT GROUP_CONCAT(vcrBOMName, ':', intItemId, ':', numQuantity ORDER BY intBOMID) FROM prod_bom"));
            Assert.Equal("1,2,1,1,1,1", Counts("intBOMID", a, BomTables));
            // Updating with one product leaves one product row, not three, so an update replaces
            // the detail rows rather than adding to them.
            Assert.Equal(a, SaveBom("U", Bom(a, "1", 12, 3), 1, 5));
            Assert.Equal("12", S($"SELECT intItemId FROM prod_bom WHERE intBOMID = {a}"));
            Assert.Equal("1,1,1,1,1,1", Counts("intBOMID", a, BomTables));
            // Delete returns the given id and removes the master row together with every detail
            // row.
            Assert.Equal(b, SaveBom("D", Bom(b, "2", 11, 3), 0, 0));
            Assert.Equal("0,0,0,0,0,0", Counts("intBOMID", b, BomTables));
        }

        [Fact]
        public void BomUniqueCodeIsTheNextCodeOfTheCompany()
        {
            Clean(BomTables);
            SaveBom("I", Bom(0, "1", 10, 3), 0, 5);
            SaveBom("I", Bom(0, "2", 11, 3), 0, 5);
            // Company 1 has codes 1 and 2, so the next is 3; company 9 has none, so numbering
            // starts at 1.
            Assert.Equal("3", new BillOfMaterial_Dal().get_UniqueCode(1, 2));
            Assert.Equal("1", new BillOfMaterial_Dal().get_UniqueCode(9, 2));
        }

        [Fact]
        public void BomDetailsComeByIdAndItem()
        {
            Clean(BomTables);
            int a = SaveBom("I", Bom(0, "1", 10, 3), 2, 5);
            SaveBom("I", Bom(0, "2", 11, 3), 1, 5);
            // Both id and item must match: the same id with item 11 returns empty master and
            // detail tables.
            DataSet ds = new BillOfMaterial_Dal().getBOMDetails(new BillOfMaterial_Ent { intBOMID = a, intItemId = 10 });
            Assert.Equal("BOM1", Col(ds.Tables[0], "vcrBOMName"));
            Assert.Equal(a + "," + a, Col(ds.Tables[1], "intBOMID"));
            ds = new BillOfMaterial_Dal().getBOMDetails(new BillOfMaterial_Ent { intBOMID = a, intItemId = 11 });
            Assert.Empty(ds.Tables[0].Rows);
            Assert.Empty(ds.Tables[1].Rows);
        }

        [Fact]
        public void BomByIdComesForItsCompanyOnly()
        {
            Clean(BomTables);
            int a = SaveBom("I", Bom(0, "1", 10, 3), 2, 5);
            SaveBom("I", Bom(0, "2", 11, 3), 1, 5);
            // The second table holds the BOM's two product rows; company 2 gets no master row for
            // the same id.
            DataSet ds = new BOM_DL().GetBOMDetails(new GetBOM { intBOMID = a, intCompanyID = 1 });
            Assert.Equal("BOM1", Col(ds.Tables[0], "vcrBOMName"));
            Assert.Equal(2, ds.Tables[1].Rows.Count);
            Assert.Empty(new BOM_DL().GetBOMDetails(new GetBOM { intBOMID = a, intCompanyID = 2 }).Tables[0].Rows);
        }

        [Fact]
        public void ProcessIsSavedUpdatedAndDeletedWithItsParts()
        {
            CleanProcesses();
            int a = SaveProcess("I", Proc(0, "1", 1), 7);
            int b = SaveProcess("I", Proc(0, "2", 1), 8);
            Assert.Equal("Proc1:3,Proc2:3", S("SELECT GROUP_CONCAT(vcrProcessName, ':', intMaxDaysRequired ORDER BY intProcessId) FROM prod_process"));
            Assert.Equal("1,1,2,2,1", Counts("intProcessId", a, ProcessTables));
            // Updating with factor 9 replaces the unit rows with 9 and 10 instead of adding to 7
            // and 8.
            Assert.Equal(a, SaveProcess("U", Proc(a, "1", 1), 9));
            Assert.Equal("9,10", S($"SELECT GROUP_CONCAT(intCostFactorId) FROM prod_process_unit WHERE intProcessId = {a}"));
            Assert.Equal(b, SaveProcess("D", Proc(b, "2", 1), 8));
            Assert.Equal("0,0,0,0,0", Counts("intProcessId", b, ProcessTables));
        }

        [Fact]
        public void ProcessUniqueCodeIsTheNextCodeOfTheCompany()
        {
            CleanProcesses();
            // Company 1 has only code 4 and company 2 has code 9, yet the next code for company 1
            // is 5: one more than that company's highest code, not the table's highest nor its
            // count.
            SaveProcess("I", Proc(0, "4", 1), 7);
            SaveProcess("I", Proc(0, "9", 2), 7);
            Assert.Equal("5", new Process_Dal().get_UniqueCode(1));
        }

        [Fact]
        public void ProcessDataSelectorsPickTheirPart()
        {
            CleanProcesses();
            int a = SaveProcess("I", Proc(0, "1", 1), 7);
            SaveProcess("I", Proc(0, "2", 1), 8);
            Process_Dal dal = new Process_Dal();
            // One key of company and process id drives every reader below; each returns only its
            // own table's rows for that process.
            ProductionProcess_Ent e = new ProductionProcess_Ent { intCompany_Id = 1, intProcessId = a };
            Assert.Equal("Proc1", Col(dal.getProcess(e), "vcrProcessName"));
            Assert.Equal(a.ToString(), Col(dal.getCostFactors(e), "intProcessId"));
            Assert.Equal(a.ToString(), Col(dal.getfactor(e), "intProcessId"));
            Assert.Equal("7,8", Col(dal.getUnits(e), "intCostFactorId"));
            Assert.Equal(2, dal.getformula(e).Rows.Count);
            Assert.Equal(a.ToString(), Col(dal.getFinalformula(e), "intProcessId"));
            Assert.Equal(a.ToString(), Col(dal.getfinale(e), "intProcessId"));
            // The same process id under company 2 returns nothing, so getProcess also filters by
            // company.
            Assert.Empty(dal.getProcess(new ProductionProcess_Ent { intCompany_Id = 2, intProcessId = a }).Rows);
        }

        [Fact]
        public void ProcessesOfACompanyAreListed()
        {
            CleanProcesses();
            int a = SaveProcess("I", Proc(0, "1", 1), 7);
            int b = SaveProcess("I", Proc(0, "2", 1), 8);
            SaveProcess("I", Proc(0, "3", 2), 8);
            // The process of company 2 is left out, and each entry maps process id to process
            // name.
            Assert.Equal($"{a}:Proc1,{b}:Proc2", D(new Process_Dal().getProcesses(1)));
        }

        [Fact]
        public void ProcessUnitsComeForACostFactor()
        {
            CleanProcesses();
            int a = SaveProcess("I", Proc(0, "1", 1), 7);
            SaveProcess("I", Proc(0, "2", 1), 7);
            // Both processes have units 7 and 8, but filtering by process a and cost factor 8
            // returns only that one row.
            DataTable t = new Process_Dal().getUnitsnew(new ProductionProcess_Ent { intCompany_Id = 1, intProcessId = a, intCostFactorId = 8 });
            Assert.Equal(a + ":8", Col(t, "intProcessId") + ":" + Col(t, "intCostFactorId"));
        }

        private static void AddTwoTypes()
        {
            CleanProcesses();
            // Each insert reports 1; the next tests rely on Cutting getting the lower id of the
            // two.
            Assert.Equal(1, new Process_Dal().insertprocesstype("Cutting"));
            Assert.Equal(1, new Process_Dal().insertprocesstype("Welding"));
        }

        [Fact]
        public void ProcessTypeIsAddedWithAStatus()
        {
            AddTwoTypes();
            Assert.Equal("Cutting,Welding", S("SELECT GROUP_CONCAT(vcrProcessType ORDER BY intProcessTypeId) FROM prod_process_type"));
        }

        [Fact]
        public void ProcessTypeIsCheckedByName()
        {
            AddTwoTypes();
            Assert.Equal("Welding", Col(new Process_Dal().checkprocesstype("Welding"), "vcrProcessType"));
            Assert.Empty(new Process_Dal().checkprocesstype("Painting").Rows);
        }

        [Fact]
        public void IdentityIsTheLastProcessTypeId()
        {
            AddTwoTypes();
            // GETIDENTITY returns the highest type id, which after AddTwoTypes is Welding's.
            Assert.Equal(S("SELECT MAX(intProcessTypeId) FROM prod_process_type"), Col(new Process_Dal().GETIDENTITY(), "intProcessTypeId"));
        }

        [Fact]
        public void ProcessTypesAreListedForACode()
        {
            AddTwoTypes();
            int w = N("SELECT MAX(intProcessTypeId) FROM prod_process_type");
            // An empty name lists every type, and ids are consecutive because both were inserted
            // one after the other; a name narrows the list to that type.
            Assert.Equal($"{w - 1}:Cutting,{w}:Welding", D(new Operators_Dal().getprocesstype("")));
            Assert.Equal($"{w}:Welding", D(new Operators_Dal().getprocesstype("Welding")));
        }

        [Fact]
        public void ConditionalOperatorsAreListedForTheCompany()
        {
            // These rows are never inserted by the tests, so the expected lists depend on what the
            // test database already holds; company 2 has none.
            Assert.Equal("1:=,2:<,3:>,4:<=,5:>=,6:<>", D(new Operators_Dal().getConditionalOperators(1)));
            Assert.Empty(new Operators_Dal().getConditionalOperators(2));
        }

        [Fact]
        public void ProcessOutputOperatorsAreListed()
        {
            Assert.Equal("1:+,2:-,3:*,4:/", D(new Operators_Dal().getprocessoprator()));
        }

        [Fact]
        public void UsageUnitsAreListedForAUnitAndCompany()
        {
            // Units come from existing rows, filtered by both the unit and the company arguments;
            // company 5 has none.
            Assert.Equal("3:Litre,4:Millilitre", D(new UsageUnit_Dal().getUsageUnit(2, 1)));
            Assert.Empty(new UsageUnit_Dal().getUsageUnit(2, 5));
        }

        [Fact]
        public void BomProcessesAreListed()
        {
            CleanProcesses();
            int a = SaveProcess("I", Proc(0, "1", 1), 7);
            int b = SaveProcess("I", Proc(0, "2", 2), 7);
            // Unlike getProcesses, this list spans companies: the process of company 2 appears
            // too.
            Assert.Equal($"{a}:Proc1,{b}:Proc2", D(new UsageUnit_Dal().getprocess()));
        }

        [Fact]
        public void BatchIsSavedUpdatedAndDeletedWithItsItems()
        {
            Clean("batch", "batch_item");
            int a = SaveBatch("I", Batch(0, "1", 1, 5m, Jan5), 2);
            int b = SaveBatch("I", Batch(0, "2", 1, 7m, Jan5), 1);
            Assert.Equal("Batch1:5.000,Batch2:7.000", S("SELECT GROUP_CONCAT(vcrProcessBatchName, ':', numQuantity ORDER BY intBatchProcessID) FROM prod_batch"));
            Assert.Equal(2, N($"SELECT COUNT(*) FROM prod_batch_item WHERE intBatchProcessID = {a}"));
            Assert.Equal(a, SaveBatch("U", Batch(a, "1", 1, 6m, Jan5), 3));
            // Updating with quantity 6 and three items gives "6.000:3", so the item rows are
            // replaced rather than added to.
            Assert.Equal("6.000:3", S($"SELECT CONCAT(numQuantity, ':', (SELECT COUNT(*) FROM prod_batch_item WHERE intBatchProcessID = {a})) FROM prod_batch WHERE intBatchProcessID = {a}"));
            Assert.Equal(b, SaveBatch("D", Batch(b, "2", 1, 7m, Jan5), 0));
            Assert.Equal("0,0", Counts("intBatchProcessID", b, new[] { "batch", "batch_item" }));
        }

        [Fact]
        public void BatchUniqueCodeIsTheNextCodeOfTheLocation()
        {
            Clean("batch", "batch_item");
            SaveBatch("I", Batch(0, "1", 1, 5m, Jan5), 0);
            SaveBatch("I", Batch(0, "2", 1, 5m, Jan5), 0);
            // With the saved batches' company 1 and location 2, the next code is 3; with 8 in the
            // second argument nothing matches and numbering starts at 1.
            Assert.Equal("3", new ProductionBatch_Dal().get_UniqueCode(1, 2));
            Assert.Equal("1", new ProductionBatch_Dal().get_UniqueCode(1, 8));
        }

        [Fact]
        public void BatchIsLoadedByIdCompanyYearAndLocation()
        {
            Clean("batch", "batch_item");
            int a = SaveBatch("I", Batch(0, "1", 1, 5m, Jan5), 0);
            SaveBatch("I", Batch(0, "2", 1, 5m, Jan5), 0);
            BatchProcess key = new BatchProcess { intBatchProcessID = a, intCompanyID = 1, intCompanyAccountingYearID = 3, intLocationID = 2 };
            Assert.Equal("Batch1", Col(new ProductionBatch_Dal().getBatch(key), "vcrProcessBatchName"));
            key.intLocationID = 9;
            // The same id with location 9 returns no row, so the location is part of the lookup.
            Assert.Empty(new ProductionBatch_Dal().getBatch(key).Rows);
        }

        [Fact]
        public void BatchItemsSentAsXmlComeBackAsAView()
        {
            BatchProcessItemDrec[] items = { new BatchProcessItemDrec { intBatchProcessItemID = 4, intBatchProcessID = 9 }, new BatchProcessItemDrec { intBatchProcessID = 9 } };
            // No table is cleaned or written here; the items go in and come back as rows, and the
            // unset item id reads back as 0.
            DataTable t = new ProductionBatch_Dal().getBatchItem(items);
            Assert.Equal("4,0", Col(t, "intBatchProcessItemID"));
            Assert.Equal("9,9", Col(t, "intBatchProcessID"));
        }

        [Fact]
        public void ItemsOfABomProcessAreListedOncePerItem()
        {
            Clean(BomTables);
            // BOMs 1 and 3 share item 10 with different sizes, and BOM 4 belongs to process 6.
            SaveBom("I", Bom(0, "1", 10, 3), 0, 5);
            SaveBom("I", Bom(0, "2", 11, 3), 0, 5);
            SaveBom("I", Bom(0, "3", 10, 4), 0, 5);
            SaveBom("I", Bom(0, "4", 12, 3), 0, 6);
            // Item 10 appears once despite two BOMs, and BOM 4's item 12 is excluded because its
            // process is 6.
            Assert.Equal("10:P10,11:P11", D(new VendorProcess_Dal().getProcessItems(5)));
            Assert.Equal("10,11", Col(new VendorProcess_Dal().getProcessItem1(5), "intItemId"));
        }

        /// <summary>
        /// Every vendor process uses process 5, item 10, size 3 and company 1, so only the ledger
        /// tells two of them apart.
        /// </summary>
        private static VendorProcess_Ent Vendor(int id, int ledger) =>
            new VendorProcess_Ent { intVendorProcessId = id, intProcessId = 5, intLedgerId = ledger, intItem_Master_Id = 10, intSizeID = 3, intCompany_Id = 1, vcrAdd_Opr = "admin", dtAdd_Date = Jan5 };

        /// <summary>
        /// Sends the same number of rows for each of the three detail sets, so rows = 2 gives
        /// Counts "1,2,2,2".
        /// </summary>
        private static int SaveVendor(string op, VendorProcess_Ent v, int rows) =>
            new VendorProcess_Dal().DB_operation_InsertUpdate(op, v, Arr<VendorProcess_CFComponents>(rows), Arr<VendorProcess_Unit>(rows), Arr<VendorProcess_Formula>(rows));

        [Fact]
        public void VendorProcessIsSavedUpdatedAndDeleted()
        {
            Clean(VendorTables);
            int a = SaveVendor("I", Vendor(0, 20), 2);
            int b = SaveVendor("I", Vendor(0, 21), 1);
            Assert.Equal("20:admin,21:admin", S("SELECT GROUP_CONCAT(intLedgerId, ':', vcrAdd_Opr ORDER BY intVendorProcessId) FROM prod_vendor_process"));
            Assert.Equal("1,2,2,2", Counts("intVendorProcessId", a, VendorTables));
            Assert.Equal(a, SaveVendor("U", Vendor(a, 22), 1));
            Assert.Equal("22", S($"SELECT intLedgerId FROM prod_vendor_process WHERE intVendorProcessId = {a}"));
            Assert.Equal("1,1,1,1", Counts("intVendorProcessId", a, VendorTables));
            Assert.Equal(b, SaveVendor("D", Vendor(b, 21), 0));
            Assert.Equal("0,0,0,0", Counts("intVendorProcessId", b, VendorTables));
        }

        [Fact]
        public void VendorProcessExistenceIsChecked()
        {
            Clean(VendorTables);
            SaveVendor("I", Vendor(0, 20), 0);
            SaveVendor("I", Vendor(0, 21), 0);
            // With all other fields equal, ledger 21 matches the saved row and returns 1, while
            // ledger 22 returns 0.
            Assert.Equal(1, new VendorProcess_Dal().checkProcess(Vendor(0, 21)));
            Assert.Equal(0, new VendorProcess_Dal().checkProcess(Vendor(0, 22)));
        }

        [Fact]
        public void VendorProcessSelectorsPickTheirPart()
        {
            Clean(VendorTables);
            int a = SaveVendor("I", Vendor(0, 20), 2);
            SaveVendor("I", Vendor(0, 21), 1);
            VendorProcess_Dal dal = new VendorProcess_Dal();
            VendorProcess_Ent e = new VendorProcess_Ent { intVendorProcessId = a };
            Assert.Equal("20", Col(dal.getProcess(e), "intLedgerId"));
            // Two component rows for the vendor process saved with two rows per set.
            Assert.Equal(a + "," + a, Col(dal.getComponentCostFactors(e), "intVendorProcessId"));
            Assert.Equal(2, dal.getUnits(e).Rows.Count);
        }

        [Fact]
        public void StockCheckSumsTheBatchQuantitiesOfTheFilters()
        {
            Clean(BomTables.Append("batch").ToArray());
            // Both BOMs are for item 10, but only the first has size 3, the size the filter asks
            // for.
            int sized = SaveBom("I", Bom(0, "1", 10, 3), 0, 5);
            int other = SaveBom("I", Bom(0, "2", 10, 4), 0, 5);
            SaveBatch("I", Batch(0, "1", sized, 5m, Jan5), 0);
            // This batch starts partway through the filter's last day and still counts, so the
            // upper date bound covers that whole day.
            SaveBatch("I", Batch(0, "2", sized, 7m, new DateTime(2026, 1, 31, 10, 0, 0)), 0);
            SaveBatch("I", Batch(0, "3", other, 100m, Jan5), 0);
            // This batch starts the day after the toDate, so it falls outside the range.
            SaveBatch("I", Batch(0, "4", sized, 50m, new DateTime(2026, 2, 1)), 0);
            // The quantity for the filter of item 10, size 3, after change.
            Func<Action<StockChk_Ent>, string> quantity = change =>
            {
                StockChk_Ent f = new StockChk_Ent { intCompany_Id = 1, intItem_Master_Id = 10, intSizeID = 3, intCostCentreId = 4, intCompany_Accounting_Year_ID = 3, fromDate = "2026-01-01", toDate = "2026-01-31", intLocation_Id = 2 };
                change(f);
                return Col(new StockChk_Dal().getQuantity(f).Tables[0], "numQuantity");
            };
            // Only the two in-range size-3 batches add up: 5 + 7 = 12; the 100 is on size 4 and
            // the 50 is after the range.
            Assert.Equal("12.000", quantity(f => { }));
            // A cost centre with no batches gives a sum of 0.000 rather than no row.
            Assert.Equal("0.000", quantity(f => f.intCostCentreId = 9));

            // The item-kind flags filter through the item's stored flags; 0 means any.
            Db.Exec("DELETE FROM pur_item");
            // Stores item 10 with the kind flags 1 to 6 so the filter values in matching find it.
            Dal_Item.DLInsertUpdate(new[] { new Item_Entity { intItem_Master_Id = 10, intintermidiateProduct = 1, intSold = 2, intPurchase = 3,
                intMaterial = 4, intTradingAndNonTrading = 5, intPackaging = 6 } }, ref affected, ref error, ref retVal, "I");
            Action<StockChk_Ent> matching = f =>
            {
                f.intintermidiateProduct = 1; f.intSold = 2; f.intPurchase = 3; f.intMaterial = 4;
                f.intTesterItem = 7; f.intTradingAndNonTrading = 5; f.intPackaging = 6;
            };
            Assert.Equal("12.000", quantity(matching));
            // matching + wrong runs matching first and then wrong, so each case sets all the
            // matching flags and then changes exactly one of them to 9.
            foreach (Action<StockChk_Ent> wrong in new Action<StockChk_Ent>[] { f => f.intintermidiateProduct = 9, f => f.intSold = 9,
                f => f.intPurchase = 9, f => f.intMaterial = 9, f => f.intTradingAndNonTrading = 9, f => f.intPackaging = 9 })
                Assert.Equal("0.000", quantity(matching + wrong));
        }

        [Fact]
        public void CostSheetRowsAreAddedOrReplacedByKey()
        {
            Clean("cost_sheet");
            // Two entities without ids insert two rows, and the call returns the number of
            // entities saved.
            Assert.Equal(2, new CostSheet_Dal().DB_operation_InsertUpdate(Arr<CostSheet_Entity>(2)));
            int first = N("SELECT MIN(intCostSheetId) FROM prod_cost_sheet");
            // The first entity carries an existing id and replaces that row, the second is new, so
            // three rows remain, not four.
            Assert.Equal(2, new CostSheet_Dal().DB_operation_InsertUpdate(new[] { new CostSheet_Entity { intCostSheetId = first }, new CostSheet_Entity() }));
            Assert.Equal(3, N($"SELECT COUNT(*) FROM prod_cost_sheet WHERE intCostSheetId >= {first}"));
        }

        private int SaveReject(int id, string op)
        {
            // Set to 5 and checked after the call, showing Addrecords leaves affected unchanged on
            // these calls.
            affected = 5;
            int r = RejectReworkInhouseProduction_Dal.Addrecords(new RejectReworkInhouseProduction_Master_Entity { intRejectReworkId = id },
                Arr<RejectReworkInhouseProduction_Drec_Entity>(2), Arr<RejectReworkInhouseProduction_AccDrec_Entity>(1),
                Arr<RejectReworkInhouseProduction_CrDrNote_Entity>(1), Arr<RejectReworkInhouseProduction_pakage_Entity>(1), ref retVal, ref affected, ref error, op);
            Assert.Equal(5, affected);
            return r;
        }

        [Fact]
        public void RejectReworkIsSavedWithAllItsSets()
        {
            Clean(RejectTables);
            int a = SaveReject(0, "I");
            int b = SaveReject(0, "I");
            // After the successful saves, retVal and error are reset from the sentinels 9 and "x"
            // to 0 and empty.
            Assert.Equal((0, ""), (retVal, error));
            Assert.Equal("1,2,1,1,1", Counts("intRejectReworkId", a, RejectTables));
            Assert.Equal(a, SaveReject(a, "U"));
            Assert.Equal(b, SaveReject(b, "D"));
            Assert.Equal("0,0,0,0,0", Counts("intRejectReworkId", b, RejectTables));
            // Null inputs do not throw here: the call returns 0, sets retVal to -1 and fills
            // error.
            Assert.Equal(0, RejectReworkInhouseProduction_Dal.Addrecords(null, null, null, null, null, ref retVal, ref affected, ref error, "I"));
            Assert.Equal(-1, retVal);
            Assert.NotEqual("", error);
        }

        [Fact]
        public void RejectReworkViaDcSavesMasterAndDetailRows()
        {
            Clean(RejectTables);
            // This overload takes only the master and its detail rows, so the account, note and
            // package tables stay empty.
            int a = RejectReworkInhouseProduction_Dal.Addrecords(new RejectReworkInhouseProduction_Master_Entity(), Arr<RejectReworkInhouseProduction_Drec_Entity>(2), ref retVal, ref affected, ref error, "I");
            int b = RejectReworkInhouseProduction_Dal.Addrecords(new RejectReworkInhouseProduction_Master_Entity(), Arr<RejectReworkInhouseProduction_Drec_Entity>(1), ref retVal, ref affected, ref error, "I");
            Assert.Equal((0, ""), (retVal, error));
            Assert.Equal("1,2,0,0,0|1,1,0,0,0", Counts("intRejectReworkId", a, RejectTables) + "|" + Counts("intRejectReworkId", b, RejectTables));
            // A null detail array is reported through retVal -1 and a message, as in the full
            // overload.
            Assert.Equal(0, RejectReworkInhouseProduction_Dal.Addrecords(new RejectReworkInhouseProduction_Master_Entity { intRejectReworkId = a }, null, ref retVal, ref affected, ref error, "I"));
            Assert.Equal(-1, retVal);
            Assert.NotEqual("", error);
        }

        [Fact]
        public void ProductionEntriesAreAddedAndModified()
        {
            Clean("report_entry", "report_rawmaterial");
            Ent_mnf_prod_report_entry[] entries = Arr<Ent_mnf_prod_report_entry>(2);
            // Returns the number of entries added and resets retVal, affected and error to 0, 0
            // and empty.
            Assert.Equal(2, Dal_mnf_prod_report_entry.AddRecord(entries, Arr<Ent_mnf_RawMaterial_entry>(1), ref retVal, ref affected, ref error));
            Assert.Equal((0, 0, ""), (retVal, affected, error));
            int first = N("SELECT MIN(intProdReportEntryId) FROM prod_report_entry");
            int component = N("SELECT MIN(intRawMaterialEntryId) FROM prod_report_rawmaterial");
            // Modifying the first entry's batch to 2 leaves the second at its default 0, hence
            // "0,2".
            entries = new[] { new Ent_mnf_prod_report_entry { intProdReportEntryId = first, intBatchProcessID = 2 } };
            Assert.Equal(1, Dal_mnf_prod_report_entry.ModifyRecord(entries, new[] { new Ent_mnf_RawMaterial_entry { intRawMaterialEntryId = component, intBatchProcessID = 2 } }, ref retVal, ref affected, ref error));
            Assert.Equal("0,2", S("SELECT GROUP_CONCAT(intBatchProcessID ORDER BY intBatchProcessID) FROM prod_report_entry"));
            Assert.Equal("2", S("SELECT GROUP_CONCAT(intBatchProcessID) FROM prod_report_rawmaterial"));
            // Adding again an entry that carries an existing id, with an empty raw-material array,
            // returns 0 and reports -2 with a fixed message.
            Assert.Equal(0, Dal_mnf_prod_report_entry.AddRecord(entries, new Ent_mnf_RawMaterial_entry[0], ref retVal, ref affected, ref error));
            Assert.Equal((-2, "System error occured contact admin"), (retVal, error));
            // A null raw-material array is not caught: it throws instead of being reported through
            // the ref arguments.
            Assert.Throws<NullReferenceException>(() => Dal_mnf_prod_report_entry.AddRecord(entries, null, ref retVal, ref affected, ref error));
        }

        [Fact]
        public void DepartmentReceiptIsRecordedAgainstTheIssue()
        {
            Clean("dept_receive", "dept_receipt_main", "dept_receipt_drec", "dept_receipt_pending");
            // The first argument is the issue id, stored on the receipt master and on each receive
            // row: two rows for 7 and one for 8.
            int a = Dal_RawMaterialReceiveNoteForDept.AddRecord(7, Arr<RawMaterialReceiveNoteForDept>(2), new RawMaterialReceiptNote_DeptMain(), Arr<RawMaterialReceiptNote_DeptDrec>(2), Arr<RawMaterialReceiptNote_DeptPending>(1), ref retVal, ref affected, ref error);
            int b = Dal_RawMaterialReceiveNoteForDept.AddRecord(8, Arr<RawMaterialReceiveNoteForDept>(1), new RawMaterialReceiptNote_DeptMain(), Arr<RawMaterialReceiptNote_DeptDrec>(1), Arr<RawMaterialReceiptNote_DeptPending>(0), ref retVal, ref affected, ref error);
            Assert.Equal((0, 0, ""), (retVal, affected, error));
            Assert.Equal($"{a}:7,{b}:8", S("SELECT GROUP_CONCAT(intReceiptNoteId, ':', intIssueId ORDER BY intReceiptNoteId) FROM prod_dept_receipt_main"));
            Assert.Equal("7,7,8", S("SELECT GROUP_CONCAT(intIssueId ORDER BY intIssueId) FROM prod_dept_receive"));
            Assert.Equal("2,1", Counts("intReceiptNoteId", a, new[] { "dept_receipt_drec", "dept_receipt_pending" }));
            // Re-adding with the existing receipt note id and empty arrays returns 0 and reports
            // -2 with the fixed message.
            Assert.Equal(0, Dal_RawMaterialReceiveNoteForDept.AddRecord(7, Arr<RawMaterialReceiveNoteForDept>(0), new RawMaterialReceiptNote_DeptMain { intReceiptNoteId = a }, Arr<RawMaterialReceiptNote_DeptDrec>(0), Arr<RawMaterialReceiptNote_DeptPending>(0), ref retVal, ref affected, ref error));
            Assert.Equal((-2, "System error occured contact admin"), (retVal, error));
            // Null collections throw rather than being reported through retVal.
            Assert.Throws<NullReferenceException>(() => Dal_RawMaterialReceiveNoteForDept.AddRecord(7, null, null, null, null, ref retVal, ref affected, ref error));
        }

        private static Ent_Inspection_Main Inspection(int id, DateTime date, string ledger) =>
            new Ent_Inspection_Main { intInspection_ID = id, dtInspectionDate = date, intCompany_Accounting_Year_Id = 3, intLocation_Id = 2, intstatus = 1, vcrLedgerName = ledger };

        /// <summary>
        /// One inspection detail, two faulty rows and one row for each account set, so Counts gives
        /// "1,1,2,1,1".
        /// </summary>
        private int SaveInspection(Ent_Inspection_Main m, string op) =>
            Dal_Inspection.Addrecords(m, Arr<Ent_Inspection_Drec>(1), Arr<Ent_Inspection_Faulty>(2), Arr<Ent_Inspection_Account_Drec>(1), Arr<Ent_Inspection_Faulty_Account_Drec>(1), ref retVal, ref affected, ref error, op);

        [Fact]
        public void InspectionIsSavedUpdatedAndDeleted()
        {
            Clean(InspectionTables);
            int a = SaveInspection(Inspection(0, Jan5, "Acme"), "I");
            int b = SaveInspection(Inspection(0, Jan5, "Beta"), "I");
            Assert.Equal((0, ""), (retVal, error));
            Assert.Equal(a, SaveInspection(Inspection(a, Jan5, "Gamma"), "U"));
            Assert.Equal(b, SaveInspection(Inspection(b, Jan5, "Beta"), "D"));
            // Only the updated ledger remains: the update changed the first row and the delete
            // removed the second.
            Assert.Equal("Gamma", S("SELECT GROUP_CONCAT(vcrLedgerName) FROM prod_inspection"));
            Assert.Equal("1,1,2,1,1|0,0,0,0,0", Counts("intInspection_ID", a, InspectionTables) + "|" + Counts("intInspection_ID", b, InspectionTables));
            Assert.Equal(0, Dal_Inspection.Addrecords(null, null, null, null, null, ref retVal, ref affected, ref error, "I"));
            Assert.Equal(-1, retVal);
            Assert.NotEqual("", error);
        }

        [Fact]
        public void FaultyProductDetailsMatchEveryFilter()
        {
            Clean(InspectionTables);
            DateTime day = DateTime.Today.AddDays(-3);
            // The window runs from the day before the inspections to their day, formatted as
            // year-month-day strings.
            string from = day.AddDays(-1).ToString("yyyy-MM-dd"), to = day.ToString("yyyy-MM-dd");
            int a = SaveInspection(Inspection(0, day, "Acme"), "I");
            SaveInspection(Inspection(0, day, "Acme"), "I");
            // The arguments are id, from, to, accounting year, location, status, a code string and
            // the ledger name.
            DataSet ds = Dal_Inspection.ViewRecord(a, from, to, 3, 2, 1, "5", "Acme");
            Assert.Equal(a.ToString(), Col(ds.Tables[0], "intInspection_ID"));
            // The second table holds the two faulty rows saved for inspection a.
            Assert.Equal(a + "," + a, Col(ds.Tables[1], "intInspection_ID"));
            // Changing the code string, the ledger name, or the status (with a one-day window)
            // each returns an empty first table.
            Assert.Empty(Dal_Inspection.ViewRecord(a, from, to, 3, 2, 1, "2", "Acme").Tables[0].Rows);
            Assert.Empty(Dal_Inspection.ViewRecord(a, from, to, 3, 2, 1, "5", "Beta").Tables[0].Rows);
            Assert.Empty(Dal_Inspection.ViewRecord(a, to, to, 3, 2, 0, "5", "Acme").Tables[0].Rows);

            string connection = Environment.GetEnvironmentVariable("CRM_DB_CONNECTION");
            try
            {
                // With no connection variable, ViewRecord returns null instead of throwing;
                // finally restores the variable so later tests can connect.
                Environment.SetEnvironmentVariable("CRM_DB_CONNECTION", null);
                Assert.Null(Dal_Inspection.ViewRecord(a, from, to, 3, 2, 1, "5", "Acme"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CRM_DB_CONNECTION", connection);
            }
        }

        [Fact]
        public void RethrowingSavesLetANullCollectionThrow()
        {
            // Each of these saves lets a null collection throw NullReferenceException instead of
            // reporting it, unlike the Addrecords calls above.
            Assert.Throws<NullReferenceException>(() => new BillOfMaterial_Dal().DB_operation_InsertUpdate("I", Bom(0, "1", 10, 3), null, null, null, null, null));
            // The arrays are empty but not null; only the null final formula makes the process
            // save throw.
            Assert.Throws<NullReferenceException>(() => new Process_Dal().DB_operation_InsertUpdate("I", Proc(0, "1", 1), new ProcessCostFactors[0], new ProcessUnitCondition[0], new Process_Formula[0], 0, null));
            Assert.Throws<NullReferenceException>(() => new ProductionBatch_Dal().DB_operation_InsertUpdate("I", Batch(0, "1", 1, 1m, Jan5), null));
            Assert.Throws<NullReferenceException>(() => new VendorProcess_Dal().DB_operation_InsertUpdate("I", Vendor(0, 1), null, null, null));
            Assert.Throws<NullReferenceException>(() => new CostSheet_Dal().DB_operation_InsertUpdate(null));
        }
    }
}
