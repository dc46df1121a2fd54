-- Production: bills of materials, processes, production batches, lookup lists, vendor processes,
-- stock check, cost sheet, reject/rework, production entries, department receipts, inspections.
-- Operation codes are the project's I (insert), U (update: delete by key and re-insert) and D.

-- Bills of materials (BillOfMaterial_Dal, BOM_DL) -----------------------------------------------
CREATE TABLE prod_bom (
    intBOMID INT AUTO_INCREMENT PRIMARY KEY,
    vcrBOMID VARCHAR(50), vcrBOMName VARCHAR(200), vcrDescription VARCHAR(500),
    intItemId INT, intSizeId INT, numQuantity DECIMAL(18,3),
    intAdduser INT, dtAddUser DATETIME, intCompanyID INT, intUnitID INT, dtDate DATETIME,
    intEditUser INT, dtEditUser DATETIME, vcrProductCode VARCHAR(50), vcrFileUploadPath1 VARCHAR(500),
    intRevisionId INT, dtFollowDate DATETIME, intPackagingBOM INT
);
CREATE TABLE prod_bom_product (intBOMDrecID INT AUTO_INCREMENT PRIMARY KEY, intBOMID INT);
CREATE TABLE prod_bom_process (intBOMProcessID INT AUTO_INCREMENT PRIMARY KEY, intBOMID INT, intProcessId INT);
CREATE TABLE prod_bom_process_material (intBOMProcessMaterialID INT AUTO_INCREMENT PRIMARY KEY, intBOMID INT);
CREATE TABLE prod_bom_process_scrap (intBOMProcessScrapID INT AUTO_INCREMENT PRIMARY KEY, intBOMID INT);
CREATE TABLE prod_bom_package (intBOMPackageDetailsID INT AUTO_INCREMENT PRIMARY KEY, intBOMID INT);

-- Processes (Process_Dal, Operators_Dal, UsageUnit_Dal) -----------------------------------------
CREATE TABLE prod_process (
    intProcessId INT AUTO_INCREMENT PRIMARY KEY,
    vcrProcess VARCHAR(50), vcrProcessName VARCHAR(200), intProcessType INT, vcrDescription VARCHAR(500),
    vcrDocUpload VARCHAR(500), intMinDaysRequired INT, intMaxDaysRequired INT, intCompany_Id INT,
    vcrAdd_Opr VARCHAR(50), dtAdd_Date DATETIME, vcrEdit_Opr VARCHAR(50), dtEdit_Date DATETIME,
    intCategoryId INT, dtFollowDate DATETIME, intRevisedProcess INT
);
CREATE TABLE prod_process_costfactor (intProcessCostFactorsId INT AUTO_INCREMENT PRIMARY KEY, intProcessId INT);
CREATE TABLE prod_process_unit (intProcessUnitConditionId INT AUTO_INCREMENT PRIMARY KEY, intProcessId INT, intCostFactorId INT);
CREATE TABLE prod_process_formula (intProcessFormulaId INT AUTO_INCREMENT PRIMARY KEY, intProcessId INT);
CREATE TABLE prod_process_final_formula (intFinalFormulaId INT AUTO_INCREMENT PRIMARY KEY, intProcessId INT);
CREATE TABLE prod_process_type (intProcessTypeId INT AUTO_INCREMENT PRIMARY KEY, vcrProcessType VARCHAR(100));

-- Lists that nothing in this code writes: seeded for company 1.
CREATE TABLE prod_cond_operator (intOperatorId INT PRIMARY KEY, vcrOperator VARCHAR(20), intCompany_Id INT);
INSERT INTO prod_cond_operator VALUES (1, '=', 1), (2, '<', 1), (3, '>', 1), (4, '<=', 1), (5, '>=', 1), (6, '<>', 1);
CREATE TABLE prod_process_operator (intOperatorId INT PRIMARY KEY, vcrOperator VARCHAR(20));
INSERT INTO prod_process_operator VALUES (1, '+'), (2, '-'), (3, '*'), (4, '/');
CREATE TABLE prod_usage_unit (intUsageUnitId INT PRIMARY KEY, vcrUsageUnit VARCHAR(50), intUnits_Id INT, intCompany_Id INT);
INSERT INTO prod_usage_unit VALUES (1, 'Kg', 1, 1), (2, 'Gram', 1, 1), (3, 'Litre', 2, 1), (4, 'Millilitre', 2, 1), (5, 'Nos', 3, 1);

-- Production batches (ProductionBatch_Dal) ------------------------------------------------------
CREATE TABLE prod_batch (
    intBatchProcessID INT AUTO_INCREMENT PRIMARY KEY,
    vcrBatchProcessID VARCHAR(50), vcrProcessBatchName VARCHAR(200), intBOMID INT,
    intProdManufacured INT, vcrProdManufacured VARCHAR(200), numQuantity DECIMAL(18,3),
    intCostCenterID INT, vcrCostCenterName VARCHAR(200), vcrPriority VARCHAR(50),
    dtStartDate DATETIME, dtEndDate DATETIME, intAddUser INT, intEditUser INT,
    intCompanyID INT, intLocationID INT, intCompanyAccountingYearID INT
);
CREATE TABLE prod_batch_item (intBatchProcessItemID INT AUTO_INCREMENT PRIMARY KEY, intBatchProcessID INT);

-- Vendor processes (VendorProcess_Dal) ----------------------------------------------------------
CREATE TABLE prod_vendor_process (
    intVendorProcessId INT AUTO_INCREMENT PRIMARY KEY,
    intProcessId INT, intLedgerId INT, intItem_Master_Id INT, intSizeID INT, intCompany_Id INT,
    vcrAdd_Opr VARCHAR(50), dtAdd_Date DATETIME, vcrEdit_Opr VARCHAR(50), dtEdit_Date DATETIME
);
CREATE TABLE prod_vendor_process_cf (intVendorProcessCFComponentsId INT AUTO_INCREMENT PRIMARY KEY, intVendorProcessId INT);
CREATE TABLE prod_vendor_process_unit (intVendorProcessUnitId INT AUTO_INCREMENT PRIMARY KEY, intVendorProcessId INT);
CREATE TABLE prod_vendor_process_formula (intVendorProcessFormulaId INT AUTO_INCREMENT PRIMARY KEY, intVendorProcessId INT);

-- Cost sheet, reject/rework, production entries, department receipts, inspections ---------------
CREATE TABLE prod_cost_sheet (intCostSheetId INT AUTO_INCREMENT PRIMARY KEY);

CREATE TABLE prod_rrip_main (intRejectReworkId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE prod_rrip_drec (intRejectReworkDrecId INT AUTO_INCREMENT PRIMARY KEY, intRejectReworkId INT);
CREATE TABLE prod_rrip_accdrec (intRejectReworkAccDrecId INT AUTO_INCREMENT PRIMARY KEY, intRejectReworkId INT);
CREATE TABLE prod_rrip_crdrnote (intRejectReworkCrDrNoteId INT AUTO_INCREMENT PRIMARY KEY, intRejectReworkId INT);
CREATE TABLE prod_rrip_pakage (intRejectReworkPakageId INT AUTO_INCREMENT PRIMARY KEY, intRejectReworkId INT);

CREATE TABLE prod_report_entry (intProdReportEntryId INT AUTO_INCREMENT PRIMARY KEY, intBatchProcessID INT);
CREATE TABLE prod_report_rawmaterial (intRawMaterialEntryId INT AUTO_INCREMENT PRIMARY KEY, intBatchProcessID INT);

CREATE TABLE prod_dept_receive (intReceiveNoteForDeptId INT AUTO_INCREMENT PRIMARY KEY, intIssueId INT);
CREATE TABLE prod_dept_receipt_main (intReceiptNoteId INT AUTO_INCREMENT PRIMARY KEY, intIssueId INT);
CREATE TABLE prod_dept_receipt_drec (intReceiptNoteDrecId INT AUTO_INCREMENT PRIMARY KEY, intReceiptNoteId INT);
CREATE TABLE prod_dept_receipt_pending (intReceiptNotePendingId INT AUTO_INCREMENT PRIMARY KEY, intReceiptNoteId INT);

CREATE TABLE prod_inspection (
    intInspection_ID INT AUTO_INCREMENT PRIMARY KEY, dtInspectionDate DATETIME,
    intCompany_Accounting_Year_Id INT, intLocation_Id INT, intstatus INT, vcrLedgerName VARCHAR(200)
);
CREATE TABLE prod_inspection_drec (intInspection_Drec_ID INT AUTO_INCREMENT PRIMARY KEY, intInspection_ID INT);
CREATE TABLE prod_inspection_faulty (intInspection_Faulty_ID INT AUTO_INCREMENT PRIMARY KEY, intInspection_ID INT);
CREATE TABLE prod_inspection_account_drec (intInspection_Account_Drec_ID INT AUTO_INCREMENT PRIMARY KEY, intInspection_ID INT);
CREATE TABLE prod_inspection_faulty_account_drec (intInspection_Faulty_Account_Drec_ID INT AUTO_INCREMENT PRIMARY KEY, intInspection_ID INT);

DELIMITER //

-- Deletes the rows of tbl whose keycol equals the keycol of an element at rowpath of doc.
-- Only names and XPath text enter the statement; the key reaches it as a variable.
CREATE PROCEDURE prod_xml_delete(IN doc LONGTEXT, IN rowpath VARCHAR(200), IN tbl VARCHAR(64), IN keycol VARCHAR(64))
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT xml_count(doc, rowpath);
    SET @prod_sql = CONCAT('DELETE FROM `', tbl, '` WHERE `', keycol, '` = @prod_key');
    PREPARE prod_stmt FROM @prod_sql;
    WHILE i <= n DO
        SET @prod_key = xml_scalar(doc, CONCAT(rowpath, '[', i, ']/', keycol));
        EXECUTE prod_stmt;
        SET i = i + 1;
    END WHILE;
    DEALLOCATE PREPARE prod_stmt;
END //

-- BOM ------------------------------------------------------------------------------------------
CREATE PROCEDURE usp_InsertUpdateBOM(IN strXML LONGTEXT, IN vcrBOMID VARCHAR(50), IN vcrBOMName VARCHAR(200),
    IN vcrDescription VARCHAR(500), IN intItemId INT, IN intSizeId INT, IN numQuantity DECIMAL(18,3),
    IN intAdduser INT, IN dtAddUser DATETIME, IN intCompanyID INT, IN intUnitID INT, IN dtDate DATETIME,
    IN operation VARCHAR(10), IN intBOMID INT, IN intEditUser INT, IN dtEditUser DATETIME,
    IN vcrProductCode VARCHAR(50), IN vcrFileUploadPath1 VARCHAR(500), IN intRevisionId INT,
    IN dtFollowDate DATETIME, IN intPackagingBOM INT,
    IN strXML2 LONGTEXT, IN strXML3 LONGTEXT, IN strXML4 LONGTEXT, IN strXML5 LONGTEXT)
BEGIN
    DECLARE id INT DEFAULT intBOMID;
    IF operation IN ('U', 'D') THEN
        DELETE FROM prod_bom_product WHERE prod_bom_product.intBOMID = id;
        DELETE FROM prod_bom_process WHERE prod_bom_process.intBOMID = id;
        DELETE FROM prod_bom_process_material WHERE prod_bom_process_material.intBOMID = id;
        DELETE FROM prod_bom_process_scrap WHERE prod_bom_process_scrap.intBOMID = id;
        DELETE FROM prod_bom_package WHERE prod_bom_package.intBOMID = id;
        DELETE FROM prod_bom WHERE prod_bom.intBOMID = id;
    END IF;
    IF operation IN ('I', 'U') THEN
        INSERT INTO prod_bom (intBOMID, vcrBOMID, vcrBOMName, vcrDescription, intItemId, intSizeId, numQuantity,
            intAdduser, dtAddUser, intCompanyID, intUnitID, dtDate, intEditUser, dtEditUser, vcrProductCode,
            vcrFileUploadPath1, intRevisionId, dtFollowDate, intPackagingBOM)
        VALUES (IF(operation = 'U', id, NULL), vcrBOMID, vcrBOMName, vcrDescription, intItemId, intSizeId, numQuantity,
            intAdduser, dtAddUser, intCompanyID, intUnitID, dtDate, intEditUser, dtEditUser, vcrProductCode,
            vcrFileUploadPath1, intRevisionId, dtFollowDate, intPackagingBOM);
        IF operation = 'I' THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(strXML, '/ArrayOfBillOfMaterialProductDrec/BillOfMaterialProductDrec', 'prod_bom_product', 'intBOMID', id);
        CALL xml_insert(strXML2, '/ArrayOfBOMProcess/BOMProcess', 'prod_bom_process', 'intBOMID', id);
        CALL xml_insert(strXML3, '/ArrayOfBOMProcessMaterial/BOMProcessMaterial', 'prod_bom_process_material', 'intBOMID', id);
        CALL xml_insert(strXML4, '/ArrayOfBOMProcessScrap/BOMProcessScrap', 'prod_bom_process_scrap', 'intBOMID', id);
        CALL xml_insert(strXML5, '/ArrayOfBOMPackageDetails/BOMPackageDetails', 'prod_bom_package', 'intBOMID', id);
    END IF;
    SELECT id AS intBOMID;
END //

-- The next BOM code of a company: one more than its highest numeric code (BOMs store no location).
CREATE PROCEDURE usp_getvcrCode_for_BOM(IN intCompanyID INT, IN intLocation_Id INT)
BEGIN
    SELECT CAST(IFNULL(MAX(CAST(b.vcrBOMID AS UNSIGNED)), 0) + 1 AS CHAR) AS vcrBOMID
      FROM prod_bom b WHERE b.intCompanyID = intCompanyID;
END //

-- The detail sets of one BOM: products, processes, process materials, scrap, packages.
CREATE PROCEDURE prod_bom_detail_sets(IN id INT)
BEGIN
    SELECT * FROM prod_bom_product d WHERE d.intBOMID = id ORDER BY d.intBOMDrecID;
    SELECT * FROM prod_bom_process d WHERE d.intBOMID = id ORDER BY d.intBOMProcessID;
    SELECT * FROM prod_bom_process_material d WHERE d.intBOMID = id ORDER BY d.intBOMProcessMaterialID;
    SELECT * FROM prod_bom_process_scrap d WHERE d.intBOMID = id ORDER BY d.intBOMProcessScrapID;
    SELECT * FROM prod_bom_package d WHERE d.intBOMID = id ORDER BY d.intBOMPackageDetailsID;
END //

-- The BOM of this id and company, then its detail sets.
CREATE PROCEDURE usp_GetBOMID(IN intBOMID INT, IN intCompanyID INT)
BEGIN
    DECLARE id INT DEFAULT (SELECT b.intBOMID FROM prod_bom b WHERE b.intBOMID = intBOMID AND b.intCompanyID = intCompanyID);
    SELECT * FROM prod_bom b WHERE b.intBOMID = id;
    CALL prod_bom_detail_sets(id);
END //

-- The BOM of this id and item, then its detail sets.
CREATE PROCEDURE usp_get_BOMDetails(IN intBOMID INT, IN intItemId INT)
BEGIN
    DECLARE id INT DEFAULT (SELECT b.intBOMID FROM prod_bom b WHERE b.intBOMID = intBOMID AND b.intItemId = intItemId);
    SELECT * FROM prod_bom b WHERE b.intBOMID = id;
    CALL prod_bom_detail_sets(id);
END //

-- Processes ------------------------------------------------------------------------------------
CREATE PROCEDURE usp_getvcrCode_for_Process(IN intCompanyID INT)
BEGIN
    SELECT CAST(IFNULL(MAX(CAST(p.vcrProcess AS UNSIGNED)), 0) + 1 AS CHAR) AS vcrProcess
      FROM prod_process p WHERE p.intCompany_Id = intCompanyID;
END //

CREATE PROCEDURE usp_InsertUpdateProcess(IN pcf LONGTEXT, IN unit LONGTEXT, IN operation VARCHAR(10),
    IN intProcessId INT, IN vcrProcess VARCHAR(50), IN intProcessType INT, IN vcrDescription VARCHAR(500),
    IN vcrDocUpload VARCHAR(500), IN intMinDaysRequired INT, IN intMaxDaysRequired INT, IN intCompany_Id INT,
    IN vcrAdd_Opr VARCHAR(50), IN dtAdd_Date DATETIME, IN vcrEdit_Opr VARCHAR(50), IN dtEdit_Date DATETIME,
    IN intCategoryId INT, IN vcrProcessName VARCHAR(200), IN dtFollowDate DATETIME, IN intRevisedProcess INT,
    IN prformula LONGTEXT, IN finalformula LONGTEXT)
BEGIN
    DECLARE id INT DEFAULT intProcessId;
    IF operation IN ('U', 'D') THEN
        DELETE FROM prod_process_costfactor WHERE prod_process_costfactor.intProcessId = id;
        DELETE FROM prod_process_unit WHERE prod_process_unit.intProcessId = id;
        DELETE FROM prod_process_formula WHERE prod_process_formula.intProcessId = id;
        DELETE FROM prod_process_final_formula WHERE prod_process_final_formula.intProcessId = id;
        DELETE FROM prod_process WHERE prod_process.intProcessId = id;
    END IF;
    IF operation IN ('I', 'U') THEN
        INSERT INTO prod_process (intProcessId, vcrProcess, vcrProcessName, intProcessType, vcrDescription,
            vcrDocUpload, intMinDaysRequired, intMaxDaysRequired, intCompany_Id, vcrAdd_Opr, dtAdd_Date,
            vcrEdit_Opr, dtEdit_Date, intCategoryId, dtFollowDate, intRevisedProcess)
        VALUES (IF(operation = 'U', id, NULL), vcrProcess, vcrProcessName, intProcessType, vcrDescription,
            vcrDocUpload, intMinDaysRequired, intMaxDaysRequired, intCompany_Id, vcrAdd_Opr, dtAdd_Date,
            vcrEdit_Opr, dtEdit_Date, intCategoryId, dtFollowDate, intRevisedProcess);
        IF operation = 'I' THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(pcf, '/ArrayOfProcessCostFactors/ProcessCostFactors', 'prod_process_costfactor', 'intProcessId', id);
        CALL xml_insert(unit, '/ArrayOfProcessUnitCondition/ProcessUnitCondition', 'prod_process_unit', 'intProcessId', id);
        CALL xml_insert(prformula, '/ArrayOfProcess_Formula/Process_Formula', 'prod_process_formula', 'intProcessId', id);
        CALL xml_insert(finalformula, '/Final_Formula', 'prod_process_final_formula', 'intProcessId', id);
    END IF;
    SELECT id AS intProcessId;
END //

-- Data picks the part of one process of the company; '' lists the company's processes
-- (id, code, name). "Factor" picks the cost factors and "Finale" the final formula.
CREATE PROCEDURE usp_getProcessDetails(IN intCompany_Id INT, IN intProcessId INT, IN Data VARCHAR(50))
BEGIN
    DECLARE id INT DEFAULT (SELECT p.intProcessId FROM prod_process p
                             WHERE p.intProcessId = intProcessId AND p.intCompany_Id = intCompany_Id);
    IF Data = '' THEN
        SELECT p.intProcessId, p.vcrProcess, p.vcrProcessName FROM prod_process p
         WHERE p.intCompany_Id = intCompany_Id ORDER BY p.intProcessId;
    ELSEIF Data = 'process' THEN
        SELECT * FROM prod_process p WHERE p.intProcessId = id;
    ELSEIF Data IN ('costfactors', 'Factor') THEN
        SELECT * FROM prod_process_costfactor d WHERE d.intProcessId = id ORDER BY d.intProcessCostFactorsId;
    ELSEIF Data = 'unit' THEN
        SELECT * FROM prod_process_unit d WHERE d.intProcessId = id ORDER BY d.intProcessUnitConditionId;
    ELSEIF Data = 'formula' THEN
        SELECT * FROM prod_process_formula d WHERE d.intProcessId = id ORDER BY d.intProcessFormulaId;
    ELSEIF Data IN ('Finalformula', 'Finale') THEN
        SELECT * FROM prod_process_final_formula d WHERE d.intProcessId = id ORDER BY d.intFinalFormulaId;
    END IF;
END //

-- The unit conditions of one process of the company for one cost factor.
CREATE PROCEDURE Pro_GetProcessUnits(IN intCompany_Id INT, IN intProcessId INT, IN intCostFactorId INT, IN Data VARCHAR(50))
BEGIN
    IF Data = 'unit' THEN
        SELECT d.* FROM prod_process_unit d JOIN prod_process p ON p.intProcessId = d.intProcessId
         WHERE p.intCompany_Id = intCompany_Id AND d.intProcessId = intProcessId AND d.intCostFactorId = intCostFactorId
         ORDER BY d.intProcessUnitConditionId;
    END IF;
END //

-- Adds a process type; the status is the number of rows added.
CREATE PROCEDURE proc_insert_processtype_utility(IN process VARCHAR(100))
BEGIN
    INSERT INTO prod_process_type (vcrProcessType) VALUES (process);
    SELECT CAST(ROW_COUNT() AS INT) AS intStatus;
END //

CREATE PROCEDURE check_process_type(IN process VARCHAR(100))
BEGIN
    SELECT t.intProcessTypeId, t.vcrProcessType FROM prod_process_type t WHERE t.vcrProcessType = process;
END //

-- The last identity given to a process type.
CREATE PROCEDURE SP_GETIDENTITY()
BEGIN
    SELECT CAST(IFNULL(MAX(t.intProcessTypeId), 0) AS INT) AS intProcessTypeId FROM prod_process_type t;
END //

-- The process types named code; an empty code lists them all.
CREATE PROCEDURE pro_bind_process_type(IN code VARCHAR(100))
BEGIN
    SELECT t.intProcessTypeId, t.vcrProcessType FROM prod_process_type t
     WHERE code = '' OR t.vcrProcessType = code ORDER BY t.intProcessTypeId;
END //

CREATE PROCEDURE usp_getCondOperators(IN intCompany_Id INT)
BEGIN
    SELECT o.intOperatorId, o.vcrOperator FROM prod_cond_operator o
     WHERE o.intCompany_Id = intCompany_Id ORDER BY o.intOperatorId;
END //

CREATE PROCEDURE usp_getProcess_Operators()
BEGIN
    SELECT o.intOperatorId, o.vcrOperator FROM prod_process_operator o ORDER BY o.intOperatorId;
END //

CREATE PROCEDURE usp_getUsageUnitList(IN intUnits_Id INT, IN intCompany_Id INT)
BEGIN
    SELECT u.intUsageUnitId, u.vcrUsageUnit FROM prod_usage_unit u
     WHERE u.intUnits_Id = intUnits_Id AND u.intCompany_Id = intCompany_Id ORDER BY u.intUsageUnitId;
END //

-- The processes a BOM can use.
CREATE PROCEDURE usp_getBOM_process()
BEGIN
    SELECT p.intProcessId, p.vcrProcessName FROM prod_process p ORDER BY p.intProcessId;
END //

-- Production batches ---------------------------------------------------------------------------
CREATE PROCEDURE usp_InsertUpdateDeleteBatch(IN Xml_data LONGTEXT, IN operation VARCHAR(10),
    IN intBatchProcessID INT, IN vcrBatchProcessID VARCHAR(50), IN vcrProcessBatchName VARCHAR(200), IN intBOMID INT,
    IN intProdManufacured INT, IN vcrProdManufacured VARCHAR(200), IN numQuantity DECIMAL(18,3),
    IN intCostCenterID INT, IN vcrCostCenterName VARCHAR(200), IN vcrPriority VARCHAR(50),
    IN dtStartDate DATETIME, IN dtEndDate DATETIME, IN intAddUser INT, IN intEditUser INT,
    IN intCompanyID INT, IN intLocationID INT, IN intCompanyAccountingYearID INT)
BEGIN
    DECLARE id INT DEFAULT intBatchProcessID;
    IF operation IN ('U', 'D') THEN
        DELETE FROM prod_batch_item WHERE prod_batch_item.intBatchProcessID = id;
        DELETE FROM prod_batch WHERE prod_batch.intBatchProcessID = id;
    END IF;
    IF operation IN ('I', 'U') THEN
        INSERT INTO prod_batch (intBatchProcessID, vcrBatchProcessID, vcrProcessBatchName, intBOMID,
            intProdManufacured, vcrProdManufacured, numQuantity, intCostCenterID, vcrCostCenterName, vcrPriority,
            dtStartDate, dtEndDate, intAddUser, intEditUser, intCompanyID, intLocationID, intCompanyAccountingYearID)
        VALUES (IF(operation = 'U', id, NULL), vcrBatchProcessID, vcrProcessBatchName, intBOMID,
            intProdManufacured, vcrProdManufacured, numQuantity, intCostCenterID, vcrCostCenterName, vcrPriority,
            dtStartDate, dtEndDate, intAddUser, intEditUser, intCompanyID, intLocationID, intCompanyAccountingYearID);
        IF operation = 'I' THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(Xml_data, '/ArrayOfBatchProcessItemDrec/BatchProcessItemDrec', 'prod_batch_item', 'intBatchProcessID', id);
    END IF;
    SELECT id AS value;
END //

CREATE PROCEDURE usp_getvcrCode_for_Batch(IN intCompanyID INT, IN intLocation_Id INT)
BEGIN
    SELECT CAST(IFNULL(MAX(CAST(b.vcrBatchProcessID AS UNSIGNED)), 0) + 1 AS CHAR) AS vcrBatchProcessID
      FROM prod_batch b WHERE b.intCompanyID = intCompanyID AND b.intLocationID = intLocation_Id;
END //

CREATE PROCEDURE usp_getBatchProcessDetails(IN intBatchProcessID INT, IN intCompanyID INT,
    IN intCompanyAccountingYearID INT, IN intLocationID INT)
BEGIN
    SELECT * FROM prod_batch b
     WHERE b.intBatchProcessID = intBatchProcessID AND b.intCompanyID = intCompanyID
       AND b.intCompanyAccountingYearID = intCompanyAccountingYearID AND b.intLocationID = intLocationID;
END //

-- The batch item rows of the XML as a table, in their order.
CREATE PROCEDURE Proc_DisplayView_BatchEntry(IN Xml_data LONGTEXT)
BEGIN
    DECLARE n INT DEFAULT xml_count(Xml_data, '/ArrayOfBatchProcessItemDrec/BatchProcessItemDrec');
    WITH RECURSIVE r(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM r WHERE i < n)
    SELECT CAST(xml_scalar(Xml_data, CONCAT('/ArrayOfBatchProcessItemDrec/BatchProcessItemDrec[', i, ']/intBatchProcessItemID')) AS INT) AS intBatchProcessItemID,
           CAST(xml_scalar(Xml_data, CONCAT('/ArrayOfBatchProcessItemDrec/BatchProcessItemDrec[', i, ']/intBatchProcessID')) AS INT) AS intBatchProcessID
      FROM r WHERE n > 0 ORDER BY i;
END //

-- Vendor processes -----------------------------------------------------------------------------
-- The items whose BOMs use the process: process id, item id, product code.
CREATE PROCEDURE usp_getBOMProcessItems(IN intProcessId INT)
BEGIN
    SELECT bp.intProcessId, b.intItemId, MIN(b.vcrProductCode) AS vcrProductCode
      FROM prod_bom_process bp JOIN prod_bom b ON b.intBOMID = bp.intBOMID
     WHERE bp.intProcessId = intProcessId
     GROUP BY bp.intProcessId, b.intItemId ORDER BY b.intItemId;
END //

CREATE PROCEDURE usp_InsertUpdateVendorProcesses(IN xmlCF LONGTEXT, IN xmlUnit LONGTEXT, IN xmlVendorFormula LONGTEXT,
    IN operation VARCHAR(10), IN intVendorProcessId INT, IN intProcessId INT, IN intLedgerId INT,
    IN intItem_Master_Id INT, IN intSizeID INT, IN intCompany_Id INT, IN vcrAdd_Opr VARCHAR(50),
    IN dtAdd_Date DATETIME, IN vcrEdit_Opr VARCHAR(50), IN dtEdit_Date DATETIME)
BEGIN
    DECLARE id INT DEFAULT intVendorProcessId;
    IF operation IN ('U', 'D') THEN
        DELETE FROM prod_vendor_process_cf WHERE prod_vendor_process_cf.intVendorProcessId = id;
        DELETE FROM prod_vendor_process_unit WHERE prod_vendor_process_unit.intVendorProcessId = id;
        DELETE FROM prod_vendor_process_formula WHERE prod_vendor_process_formula.intVendorProcessId = id;
        DELETE FROM prod_vendor_process WHERE prod_vendor_process.intVendorProcessId = id;
    END IF;
    IF operation IN ('I', 'U') THEN
        INSERT INTO prod_vendor_process (intVendorProcessId, intProcessId, intLedgerId, intItem_Master_Id, intSizeID,
            intCompany_Id, vcrAdd_Opr, dtAdd_Date, vcrEdit_Opr, dtEdit_Date)
        VALUES (IF(operation = 'U', id, NULL), intProcessId, intLedgerId, intItem_Master_Id, intSizeID,
            intCompany_Id, vcrAdd_Opr, dtAdd_Date, vcrEdit_Opr, dtEdit_Date);
        IF operation = 'I' THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(xmlCF, '/ArrayOfVendorProcess_CFComponents/VendorProcess_CFComponents', 'prod_vendor_process_cf', 'intVendorProcessId', id);
        CALL xml_insert(xmlUnit, '/ArrayOfVendorProcess_Unit/VendorProcess_Unit', 'prod_vendor_process_unit', 'intVendorProcessId', id);
        CALL xml_insert(xmlVendorFormula, '/ArrayOfVendorProcess_Formula/VendorProcess_Formula', 'prod_vendor_process_formula', 'intVendorProcessId', id);
    END IF;
    SELECT id AS intVendorProcessId;
END //

-- The number of vendor processes stored for this process, ledger, item and company.
CREATE PROCEDURE usp_checkVendorProcessExist(IN intProcessId INT, IN intLedgerId INT, IN intItem_Master_Id INT, IN intCompany_Id INT)
BEGIN
    SELECT CAST(COUNT(*) AS INT) AS intCount FROM prod_vendor_process v
     WHERE v.intProcessId = intProcessId AND v.intLedgerId = intLedgerId
       AND v.intItem_Master_Id = intItem_Master_Id AND v.intCompany_Id = intCompany_Id;
END //

CREATE PROCEDURE usp_getVendorProcessDetails(IN intVendorProcessId INT, IN Data VARCHAR(50))
BEGIN
    IF Data = 'process' THEN
        SELECT * FROM prod_vendor_process v WHERE v.intVendorProcessId = intVendorProcessId;
    ELSEIF Data = 'cfcomponents' THEN
        SELECT * FROM prod_vendor_process_cf d WHERE d.intVendorProcessId = intVendorProcessId ORDER BY d.intVendorProcessCFComponentsId;
    ELSEIF Data = 'unit' THEN
        SELECT * FROM prod_vendor_process_unit d WHERE d.intVendorProcessId = intVendorProcessId ORDER BY d.intVendorProcessUnitId;
    END IF;
END //

-- Stock check: the quantity of the production batches of the item (and its BOM's size) that
-- start within the dates. The item-kind flags filter on the item's flags in pur_item, 0 meaning
-- any, as usp_getItems does; intTesterItem is stored nowhere and is not read.
CREATE PROCEDURE usp_prodctionCheck(IN intCompany_Id INT, IN intItem_Master_Id INT, IN intSizeID INT,
    IN intCostCentreId INT, IN intCompany_Accounting_Year_ID INT, IN fromDate VARCHAR(30), IN toDate VARCHAR(30),
    IN intintermidiateProduct INT, IN intSold INT, IN intPurchase INT, IN intMaterial INT, IN intTesterItem INT,
    IN intTradingAndNonTrading INT, IN intPackaging INT, IN intLocation_Id INT)
BEGIN
    SELECT IFNULL(SUM(bt.numQuantity), 0) AS numQuantity
      FROM prod_batch bt JOIN prod_bom b ON b.intBOMID = bt.intBOMID
      LEFT JOIN pur_item i ON i.intItem_Master_Id = bt.intProdManufacured
     WHERE bt.intCompanyID = intCompany_Id AND bt.intProdManufacured = intItem_Master_Id AND b.intSizeId = intSizeID
       AND bt.intCostCenterID = intCostCentreId AND bt.intCompanyAccountingYearID = intCompany_Accounting_Year_ID
       AND bt.intLocationID = intLocation_Id
       AND bt.dtStartDate >= CAST(fromDate AS DATE) AND bt.dtStartDate < CAST(toDate AS DATE) + INTERVAL 1 DAY
       AND (IFNULL(intintermidiateProduct, 0) = 0 OR i.intintermidiateProduct = intintermidiateProduct)
       AND (IFNULL(intSold, 0) = 0 OR i.intSold = intSold)
       AND (IFNULL(intPurchase, 0) = 0 OR i.intPurchase = intPurchase)
       AND (IFNULL(intMaterial, 0) = 0 OR i.intMaterial = intMaterial)
       AND (IFNULL(intTradingAndNonTrading, 0) = 0 OR i.intTradingAndNonTrading = intTradingAndNonTrading)
       AND (IFNULL(intPackaging, 0) = 0 OR i.intPackaging = intPackaging);
END //

-- Cost sheet: rows whose key is stored are replaced, the others added; answers the row count.
CREATE PROCEDURE Proc_FinalFormulaCalculation(IN strParam LONGTEXT)
BEGIN
    CALL prod_xml_delete(strParam, '/ArrayOfCostSheet_Entity/CostSheet_Entity', 'prod_cost_sheet', 'intCostSheetId');
    CALL xml_insert(strParam, '/ArrayOfCostSheet_Entity/CostSheet_Entity', 'prod_cost_sheet', NULL, NULL);
    SELECT xml_count(strParam, '/ArrayOfCostSheet_Entity/CostSheet_Entity') AS intRows;
END //

-- Reject/rework -------------------------------------------------------------------------------
CREATE PROCEDURE RejectReworkInhouseProduction_Operation(IN RRIPMainxml LONGTEXT, IN RRIPDrecxml LONGTEXT,
    IN RRIPAccDrecxml LONGTEXT, IN RRIPCrDrNotexml LONGTEXT, IN xmlPRIPMPakage LONGTEXT, IN Operation VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(RRIPMainxml, '/RejectReworkInhouseProduction_Master_Entity/intRejectReworkId'), 0);
    IF Operation IN ('U', 'D') THEN
        DELETE FROM prod_rrip_drec WHERE prod_rrip_drec.intRejectReworkId = id;
        DELETE FROM prod_rrip_accdrec WHERE prod_rrip_accdrec.intRejectReworkId = id;
        DELETE FROM prod_rrip_crdrnote WHERE prod_rrip_crdrnote.intRejectReworkId = id;
        DELETE FROM prod_rrip_pakage WHERE prod_rrip_pakage.intRejectReworkId = id;
        DELETE FROM prod_rrip_main WHERE prod_rrip_main.intRejectReworkId = id;
    END IF;
    IF Operation IN ('I', 'U') THEN
        CALL xml_insert(RRIPMainxml, '/RejectReworkInhouseProduction_Master_Entity', 'prod_rrip_main', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(RRIPDrecxml, '/ArrayOfRejectReworkInhouseProduction_Drec_Entity/RejectReworkInhouseProduction_Drec_Entity', 'prod_rrip_drec', 'intRejectReworkId', id);
        CALL xml_insert(RRIPAccDrecxml, '/ArrayOfRejectReworkInhouseProduction_AccDrec_Entity/RejectReworkInhouseProduction_AccDrec_Entity', 'prod_rrip_accdrec', 'intRejectReworkId', id);
        CALL xml_insert(RRIPCrDrNotexml, '/ArrayOfRejectReworkInhouseProduction_CrDrNote_Entity/RejectReworkInhouseProduction_CrDrNote_Entity', 'prod_rrip_crdrnote', 'intRejectReworkId', id);
        CALL xml_insert(xmlPRIPMPakage, '/ArrayOfRejectReworkInhouseProduction_pakage_Entity/RejectReworkInhouseProduction_pakage_Entity', 'prod_rrip_pakage', 'intRejectReworkId', id);
    END IF;
    SELECT id AS intRejectReworkId;
END //

-- The same save for the master and detail rows only.
CREATE PROCEDURE RejectReworkInhouseProduction_OperationViaDC(IN RRIPMainxml LONGTEXT, IN RRIPDrecxml LONGTEXT, IN Operation VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(RRIPMainxml, '/RejectReworkInhouseProduction_Master_Entity/intRejectReworkId'), 0);
    IF Operation IN ('U', 'D') THEN
        DELETE FROM prod_rrip_drec WHERE prod_rrip_drec.intRejectReworkId = id;
        DELETE FROM prod_rrip_main WHERE prod_rrip_main.intRejectReworkId = id;
    END IF;
    IF Operation IN ('I', 'U') THEN
        CALL xml_insert(RRIPMainxml, '/RejectReworkInhouseProduction_Master_Entity', 'prod_rrip_main', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(RRIPDrecxml, '/ArrayOfRejectReworkInhouseProduction_Drec_Entity/RejectReworkInhouseProduction_Drec_Entity', 'prod_rrip_drec', 'intRejectReworkId', id);
    END IF;
    SELECT id AS intRejectReworkId;
END //

-- Production entries: with U the stored rows of the keys sent are replaced; answers the number
-- of entry rows saved.
CREATE PROCEDURE Proc_Insertupdate_ProductionBatchEntrymain(IN xmlBatchEntry LONGTEXT, IN xmlComponentEntry LONGTEXT, IN EOprn VARCHAR(10))
BEGIN
    IF EOprn = 'U' THEN
        CALL prod_xml_delete(xmlBatchEntry, '/ArrayOfEnt_mnf_prod_report_entry/Ent_mnf_prod_report_entry', 'prod_report_entry', 'intProdReportEntryId');
        CALL prod_xml_delete(xmlComponentEntry, '/ArrayOfEnt_mnf_RawMaterial_entry/Ent_mnf_RawMaterial_entry', 'prod_report_rawmaterial', 'intRawMaterialEntryId');
    END IF;
    CALL xml_insert(xmlBatchEntry, '/ArrayOfEnt_mnf_prod_report_entry/Ent_mnf_prod_report_entry', 'prod_report_entry', NULL, NULL);
    CALL xml_insert(xmlComponentEntry, '/ArrayOfEnt_mnf_RawMaterial_entry/Ent_mnf_RawMaterial_entry', 'prod_report_rawmaterial', NULL, NULL);
    SELECT xml_count(xmlBatchEntry, '/ArrayOfEnt_mnf_prod_report_entry/Ent_mnf_prod_report_entry') AS intRows;
END //

-- Department receipt against an issue: answers the new receipt note id.
CREATE PROCEDURE Proc_GoodReceive_For_Department(IN xmlGoodReceiveDept LONGTEXT,
    IN xmlRawMaterialReceiptNote_DeptMain LONGTEXT, IN xmlRawMaterialReceiptNote_DeptDrec LONGTEXT,
    IN xmlRawMaterialReceiptNote_DeptPending LONGTEXT, IN issueid INT)
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(xmlRawMaterialReceiptNote_DeptMain, '/RawMaterialReceiptNote_DeptMain/intReceiptNoteId'), 0);
    CALL xml_insert(xmlRawMaterialReceiptNote_DeptMain, '/RawMaterialReceiptNote_DeptMain', 'prod_dept_receipt_main', 'intIssueId', issueid);
    IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
    CALL xml_insert(xmlGoodReceiveDept, '/ArrayOfRawMaterialReceiveNoteForDept/RawMaterialReceiveNoteForDept', 'prod_dept_receive', 'intIssueId', issueid);
    CALL xml_insert(xmlRawMaterialReceiptNote_DeptDrec, '/ArrayOfRawMaterialReceiptNote_DeptDrec/RawMaterialReceiptNote_DeptDrec', 'prod_dept_receipt_drec', 'intReceiptNoteId', id);
    CALL xml_insert(xmlRawMaterialReceiptNote_DeptPending, '/ArrayOfRawMaterialReceiptNote_DeptPending/RawMaterialReceiptNote_DeptPending', 'prod_dept_receipt_pending', 'intReceiptNoteId', id);
    SELECT id AS intReceiptNoteId;
END //

-- Inspections ---------------------------------------------------------------------------------
CREATE PROCEDURE proc_Inspection_Operation(IN InsMain LONGTEXT, IN InsDrec LONGTEXT, IN InsFaulty LONGTEXT,
    IN InsAccountDrec LONGTEXT, IN FaultyAccDrec LONGTEXT, IN Operation VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(InsMain, '/Ent_Inspection_Main/intInspection_ID'), 0);
    IF Operation IN ('U', 'D') THEN
        DELETE FROM prod_inspection_drec WHERE prod_inspection_drec.intInspection_ID = id;
        DELETE FROM prod_inspection_faulty WHERE prod_inspection_faulty.intInspection_ID = id;
        DELETE FROM prod_inspection_account_drec WHERE prod_inspection_account_drec.intInspection_ID = id;
        DELETE FROM prod_inspection_faulty_account_drec WHERE prod_inspection_faulty_account_drec.intInspection_ID = id;
        DELETE FROM prod_inspection WHERE prod_inspection.intInspection_ID = id;
    END IF;
    IF Operation IN ('I', 'U') THEN
        CALL xml_insert(InsMain, '/Ent_Inspection_Main', 'prod_inspection', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(InsDrec, '/ArrayOfEnt_Inspection_Drec/Ent_Inspection_Drec', 'prod_inspection_drec', 'intInspection_ID', id);
        CALL xml_insert(InsFaulty, '/ArrayOfEnt_Inspection_Faulty/Ent_Inspection_Faulty', 'prod_inspection_faulty', 'intInspection_ID', id);
        CALL xml_insert(InsAccountDrec, '/ArrayOfEnt_Inspection_Account_Drec/Ent_Inspection_Account_Drec', 'prod_inspection_account_drec', 'intInspection_ID', id);
        CALL xml_insert(FaultyAccDrec, '/ArrayOfEnt_Inspection_Faulty_Account_Drec/Ent_Inspection_Faulty_Account_Drec', 'prod_inspection_faulty_account_drec', 'intInspection_ID', id);
    END IF;
    SELECT id AS intInspection_ID;
END //

-- The inspection matching every filter, then its faulty rows. The dates come as text, and
-- datediff is the most days the inspection date may lie before today.
CREATE PROCEDURE Pro_Get_Faulty_Product_Details_demo(IN intInspection_ID INT, IN fromdate VARCHAR(30), IN todate VARCHAR(30),
    IN intCompany_Accounting_Year_Id INT, IN intLocation_Id INT, IN intstatus INT, IN datediff VARCHAR(30), IN ledgername VARCHAR(200))
BEGIN
    DECLARE id INT DEFAULT (SELECT m.intInspection_ID FROM prod_inspection m
        WHERE m.intInspection_ID = intInspection_ID
          AND m.dtInspectionDate >= CAST(fromdate AS DATE) AND m.dtInspectionDate < CAST(todate AS DATE) + INTERVAL 1 DAY
          AND m.intCompany_Accounting_Year_Id = intCompany_Accounting_Year_Id AND m.intLocation_Id = intLocation_Id
          AND m.intstatus = intstatus AND DATEDIFF(CURDATE(), m.dtInspectionDate) <= CAST(datediff AS SIGNED)
          AND m.vcrLedgerName = ledgername);
    SELECT * FROM prod_inspection m WHERE m.intInspection_ID = id;
    SELECT * FROM prod_inspection_faulty f WHERE f.intInspection_ID = id ORDER BY f.intInspection_Faulty_ID;
END //

DELIMITER ;
