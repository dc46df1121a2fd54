-- Accounts and stores: banks, final invoices, incentives, payment follow-up and terms, persons,
-- ledgers, sales allocation, stock reports, warehouse inward, DC returns, and the drop-down lists
-- behind CommonMethod.GetDropDownUtility. XML parameters are what CommonMethod.GetXML sends: an
-- array's rows sit at '/*/*', a single object at '/*'.

-- Drop-down lists: nothing in the code writes them, so they are seeded.
CREATE TABLE acc_dropdown_utility (intDropDownId INT AUTO_INCREMENT PRIMARY KEY, vcrKey VARCHAR(50),
    intValue INT, vcrText VARCHAR(100));
INSERT INTO acc_dropdown_utility (vcrKey, intValue, vcrText) VALUES
    ('IncentivePeriods', 1, 'Monthly'), ('IncentivePeriods', 2, 'Quarterly'),
    ('IncentivePeriods', 3, 'Half Yearly'), ('IncentivePeriods', 4, 'Yearly'),
    ('IncentiveAchievementMode', 1, 'Amount'), ('IncentiveAchievementMode', 2, 'Quantity'),
    ('IncentiveTargetMode', 1, 'Individual'), ('IncentiveTargetMode', 2, 'Group');

-- Masters that the code reads but never writes.
CREATE TABLE acc_ledger (intLedgerId INT PRIMARY KEY, vcrLedgerName VARCHAR(200));
CREATE TABLE acc_product (intProductId INT PRIMARY KEY, intParentProductId INT, vcrProductName VARCHAR(200));

CREATE TABLE acc_bank (intBankId INT AUTO_INCREMENT PRIMARY KEY, intLedgerId INT);

CREATE TABLE acc_final_invoice (intFinalInvoiceId INT AUTO_INCREMENT PRIMARY KEY, intCompany_Id INT,
    intCompany_Accounting_Year_ID INT, intLocation_ID INT);
CREATE TABLE acc_final_invoice_si_product (intSIProductId INT AUTO_INCREMENT PRIMARY KEY, intFinalInvoiceId INT);
CREATE TABLE acc_final_invoice_dc_product (intDCRetProductId INT AUTO_INCREMENT PRIMARY KEY, intFinalInvoiceId INT);
CREATE TABLE acc_final_invoice_acc_drec (intDC_Return_Acc_Drec_Id INT AUTO_INCREMENT PRIMARY KEY, intFinalInvoiceId INT,
    intDC_Return_Id INT);

CREATE TABLE acc_incentive_header (intIncentiveHeaderId INT AUTO_INCREMENT PRIMARY KEY, intCompany_Id INT,
    intCompany_Accounting_Year_ID INT, dtFromDate DATETIME, dtToDate DATETIME);
CREATE TABLE acc_incentive_details (intIncentiveDetailsId INT AUTO_INCREMENT PRIMARY KEY, intIncentiveHeaderId INT,
    intEmployeeId INT, numIncentiveAmount DECIMAL(18,2));
CREATE TABLE acc_incentive_group (intGroupDetailsId INT AUTO_INCREMENT PRIMARY KEY, intIncentiveHeaderId INT);
CREATE TABLE acc_incentive_deduction (intDeductionDetailsId INT AUTO_INCREMENT PRIMARY KEY, intIncentiveHeaderId INT);

CREATE TABLE acc_amount_foll (intAmountFollId INT AUTO_INCREMENT PRIMARY KEY, intBillId INT, vcrBillNo VARCHAR(50),
    intCompany_Id INT, vcrInvType VARCHAR(20), numTotalAmount DECIMAL(18,2));
CREATE TABLE acc_amount_foll_drec (intAmountFollDrecId INT AUTO_INCREMENT PRIMARY KEY, intAmountFollId INT,
    dtPaymentDate DATETIME, numPaidAmount DECIMAL(18,2));
CREATE TABLE acc_payment_reference (intPaymentReferenceId INT AUTO_INCREMENT PRIMARY KEY, intAmountFollId INT);

CREATE TABLE acc_amc_payment_terms (intAMCPaymentTermsId INT AUTO_INCREMENT PRIMARY KEY, dtDueDate DATETIME,
    intCompany_Id INT, intCompany_Accounting_Year_ID INT, intLocation_ID INT);
CREATE TABLE acc_payment_terms (intPaymentTermsId INT AUTO_INCREMENT PRIMARY KEY, vcrSalesOrPurchaseOrAMC VARCHAR(20),
    intPayment_Related_Id INT);

CREATE TABLE acc_person (intPersonId INT AUTO_INCREMENT PRIMARY KEY, intNewClientcode INT, intPastCompanycode INT,
    vcrStatus VARCHAR(50), intRbStatus INT, vcrPastCompanyName VARCHAR(200), vcrOtherCompanyName VARCHAR(200),
    vcrReasons VARCHAR(500));

CREATE TABLE acc_sales_allocation (intSalesAllocationId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE acc_sales_allocation_drec (intSalesAllocationDrecId INT AUTO_INCREMENT PRIMARY KEY, intSalesAllocationId INT);

CREATE TABLE acc_warehouse_inward (intWarehouseInwardId INT AUTO_INCREMENT PRIMARY KEY, intCompany_Id INT,
    intCompany_Accounting_Year_ID INT, intLocation_ID INT, intProjectID INT, intCostCentreId INT,
    dtInwardDate DATETIME, vcrInsertionType VARCHAR(50));
CREATE TABLE acc_warehouse_inward_product (intWarehouseInwardProductId INT AUTO_INCREMENT PRIMARY KEY,
    intWarehouseInwardId INT, intProductId INT, numQuantity DECIMAL(18,3));

CREATE TABLE acc_dc_return (intDC_Return_Id INT AUTO_INCREMENT PRIMARY KEY, vcrDC_Return_Code VARCHAR(50),
    vcrSale_Order_No VARCHAR(50), intConsignee_Id INT, intCompany_Accounting_Year_ID INT, DCReturn_Date DATETIME,
    Status VARCHAR(50));
CREATE TABLE acc_dc_return_drec (intDC_Return_Drec_Id INT AUTO_INCREMENT PRIMARY KEY, intDC_Return_Id INT,
    intProductId INT, numRetQtyFourth DECIMAL(18,3), vcrSizeName VARCHAR(50), numFinalProductTotal DECIMAL(18,2),
    bitOutWard TINYINT(1), bitReplace TINYINT(1));
CREATE TABLE acc_dc_return_acc_drec (intDC_Return_Acc_Drec_Id INT AUTO_INCREMENT PRIMARY KEY, intDC_Return_Id INT);

DELIMITER //

-- CommonMethod.GetDropDownUtility(key): the rows seeded for the key, value then text.
CREATE PROCEDURE proc_GetDropDownUtility(IN strKey VARCHAR(50))
BEGIN
    SELECT d.intValue, d.vcrText FROM acc_dropdown_utility d WHERE d.vcrKey = strKey ORDER BY d.intValue;
END //

-- Dal_Bank: the bank rows of a ledger; I inserts, U replaces the ledger's rows, D deletes them.
CREATE PROCEDURE mst_BankProcedure(IN BankDetails LONGTEXT, IN TaskOPrns VARCHAR(10), IN intLedgerId INT)
BEGIN
    IF TaskOPrns IN ('U', 'D') THEN
        DELETE FROM acc_bank WHERE acc_bank.intLedgerId = intLedgerId;
    END IF;
    IF TaskOPrns IN ('I', 'U') THEN
        CALL xml_insert(BankDetails, '/*/*', 'acc_bank', 'intLedgerId', intLedgerId);
    END IF;
END //

-- Dal_FinalInvoice: inserts the invoice and its lines; the first result set is the new id.
CREATE PROCEDURE proc_Insert_FinalInvoiceDetails(IN FinalInvoiceMain LONGTEXT, IN SIProduct LONGTEXT,
    IN DCRetProduct LONGTEXT, IN FinalInvAccDrec LONGTEXT, IN TaskOprns VARCHAR(10))
BEGIN
    DECLARE id INT;
    IF TaskOprns = 'I' THEN
        CALL xml_insert(FinalInvoiceMain, '/*', 'acc_final_invoice', 'intFinalInvoiceId', NULL);
        SET id = LAST_INSERT_ID();
        CALL xml_insert(SIProduct, '/*/*', 'acc_final_invoice_si_product', 'intFinalInvoiceId', id);
        CALL xml_insert(DCRetProduct, '/*/*', 'acc_final_invoice_dc_product', 'intFinalInvoiceId', id);
        CALL xml_insert(FinalInvAccDrec, '/*/*', 'acc_final_invoice_acc_drec', 'intFinalInvoiceId', id);
        SELECT id AS intFinalInvoiceId;
    END IF;
END //

-- Dal_Incentives: I inserts a scheme for the company, U replaces scheme HeaderId, D deletes it,
-- V returns its header, details, groups and deductions.
CREATE PROCEDURE proc_IncentiveOperations2(IN xmlH LONGTEXT, IN xmlD LONGTEXT, IN xmlG LONGTEXT, IN xmlDed LONGTEXT,
    IN HeaderId VARCHAR(20), IN Operation VARCHAR(10), IN intcompanyId INT)
BEGIN
    DECLARE hid INT DEFAULT CAST(NULLIF(HeaderId, '') AS SIGNED);
    IF Operation = 'V' THEN
        SELECT h.* FROM acc_incentive_header h WHERE h.intIncentiveHeaderId = hid AND h.intCompany_Id = intcompanyId;
        SELECT d.* FROM acc_incentive_details d WHERE d.intIncentiveHeaderId = hid ORDER BY d.intIncentiveDetailsId;
        SELECT g.* FROM acc_incentive_group g WHERE g.intIncentiveHeaderId = hid ORDER BY g.intGroupDetailsId;
        SELECT x.* FROM acc_incentive_deduction x WHERE x.intIncentiveHeaderId = hid ORDER BY x.intDeductionDetailsId;
    END IF;
    IF Operation IN ('U', 'D') THEN
        DELETE FROM acc_incentive_details WHERE acc_incentive_details.intIncentiveHeaderId = hid;
        DELETE FROM acc_incentive_group WHERE acc_incentive_group.intIncentiveHeaderId = hid;
        DELETE FROM acc_incentive_deduction WHERE acc_incentive_deduction.intIncentiveHeaderId = hid;
        DELETE FROM acc_incentive_header WHERE acc_incentive_header.intIncentiveHeaderId = hid;
    END IF;
    IF Operation IN ('I', 'U') THEN
        CALL xml_insert(xmlH, '/*/*', 'acc_incentive_header', 'intIncentiveHeaderId', IF(Operation = 'U', hid, NULL));
        IF Operation = 'I' THEN
            SET hid = LAST_INSERT_ID();
        END IF;
        UPDATE acc_incentive_header SET intCompany_Id = intcompanyId WHERE acc_incentive_header.intIncentiveHeaderId = hid;
        CALL xml_insert(xmlD, '/*/*', 'acc_incentive_details', 'intIncentiveHeaderId', hid);
        CALL xml_insert(xmlG, '/*/*', 'acc_incentive_group', 'intIncentiveHeaderId', hid);
        CALL xml_insert(xmlDed, '/*/*', 'acc_incentive_deduction', 'intIncentiveHeaderId', hid);
    END IF;
END //

-- Dal_Incentives.General: the products under a parent product.
CREATE PROCEDURE usp_Select_Product(IN ParentProductId INT)
BEGIN
    SELECT p.intProductId, p.vcrProductName FROM acc_product p
     WHERE p.intParentProductId = ParentProductId ORDER BY p.intProductId;
END //

-- Dal_Incentives.incentive: each employee's total of the incentives stored by
-- proc_IncentiveOperations2 in the company's schemes of that year whose period holds PDate.
CREATE PROCEDURE Proc_Get_Total_Incentive_Of_All_The_Employees(IN CompanyID INT, IN AccountingYear INT, IN PDate DATETIME)
BEGIN
    SELECT d.intEmployeeId, SUM(d.numIncentiveAmount) AS numTotalIncentive
      FROM acc_incentive_details d JOIN acc_incentive_header h ON h.intIncentiveHeaderId = d.intIncentiveHeaderId
     WHERE h.intCompany_Id = CompanyID AND h.intCompany_Accounting_Year_ID = AccountingYear
       AND PDate BETWEEN h.dtFromDate AND h.dtToDate
     GROUP BY d.intEmployeeId ORDER BY d.intEmployeeId;
END //

-- Dal_PaymentFollowup: the follow-ups of a bill, by bill id (Decider 1) or bill number (Decider 0).
CREATE PROCEDURE pro_Get_Purchase_Order_Details(IN BillNo VARCHAR(50), IN Decider INT)
BEGIN
    SELECT m.* FROM acc_amount_foll m
     WHERE (Decider = 1 AND m.intBillId = CAST(BillNo AS SIGNED)) OR (Decider = 0 AND m.vcrBillNo = BillNo)
     ORDER BY m.intAmountFollId;
END //

-- Dal_PaymentFollowup: the payments stored against the bill number in the XML filter.
CREATE PROCEDURE Get_DetailsForBILLNO(IN BILNOxml LONGTEXT)
BEGIN
    SELECT m.intAmountFollId, m.vcrBillNo, m.numTotalAmount, d.intAmountFollDrecId, d.dtPaymentDate, d.numPaidAmount
      FROM acc_amount_foll m JOIN acc_amount_foll_drec d ON d.intAmountFollId = m.intAmountFollId
     WHERE m.vcrBillNo = xml_value(BILNOxml, '/*/vcrBillNo') ORDER BY d.intAmountFollDrecId;
END //

-- Dal_PaymentFollowup: the total and paid amount of a sales or purchase bill of a company.
CREATE PROCEDURE Get_TotalAmountOFBill(IN InvoiceID INT, IN CompanyID INT, IN InvType VARCHAR(20))
BEGIN
    SELECT m.numTotalAmount,
           IFNULL((SELECT SUM(d.numPaidAmount) FROM acc_amount_foll_drec d WHERE d.intAmountFollId = m.intAmountFollId), 0) AS numPaidAmount
      FROM acc_amount_foll m
     WHERE m.intBillId = InvoiceID AND m.intCompany_Id = CompanyID AND m.vcrInvType = InvType
     ORDER BY m.intAmountFollId;
END //

-- Dal_PaymentFollowup: a follow-up with its payments and references; I inserts, U replaces the
-- follow-up of the main XML's key, D deletes it.
CREATE PROCEDURE Proc_InsertUpdatePayments(IN xmlMain LONGTEXT, IN xmlDrec LONGTEXT, IN xmlRef LONGTEXT, IN operation VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT xml_scalar(xmlMain, '/*/intAmountFollId');
    IF operation IN ('U', 'D') THEN
        DELETE FROM acc_amount_foll_drec WHERE acc_amount_foll_drec.intAmountFollId = id;
        DELETE FROM acc_payment_reference WHERE acc_payment_reference.intAmountFollId = id;
        DELETE FROM acc_amount_foll WHERE acc_amount_foll.intAmountFollId = id;
    END IF;
    IF operation IN ('I', 'U') THEN
        CALL xml_insert(xmlMain, '/*', 'acc_amount_foll', 'intAmountFollId', IF(operation = 'U', id, NULL));
        IF operation = 'I' THEN
            SET id = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(xmlDrec, '/*/*', 'acc_amount_foll_drec', 'intAmountFollId', id);
        CALL xml_insert(xmlRef, '/*/*', 'acc_payment_reference', 'intAmountFollId', id);
    END IF;
END //

-- Dal_PaymentTerms: AMC payment terms; I inserts the rows, U replaces the rows of their keys.
CREATE PROCEDURE proc_InsertAMCPayTerms(IN AMCPayTerms LONGTEXT, IN EOprn VARCHAR(10))
BEGIN
    IF EOprn = 'U' THEN
        DELETE FROM acc_amc_payment_terms WHERE FIND_IN_SET(acc_amc_payment_terms.intAMCPaymentTermsId,
            REPLACE(ExtractValue(AMCPayTerms, '/*/*/intAMCPaymentTermsId'), ' ', ','));
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(AMCPayTerms, '/*/*', 'acc_amc_payment_terms', NULL, NULL);
    END IF;
END //

-- Dal_PaymentTerms.BindInvoice: the final invoices of a company, year and location.
CREATE PROCEDURE proc_BindInvoice(IN intCompany_Id INT, IN intCompany_Accounting_Year_ID INT, IN intLocation_ID INT)
BEGIN
    SELECT i.* FROM acc_final_invoice i
     WHERE i.intCompany_Id = intCompany_Id AND i.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND i.intLocation_ID = intLocation_ID
     ORDER BY i.intFinalInvoiceId;
END //

-- Dal_PaymentTerms.BindInvoice: the AMC payment terms due in a date range of a company, year and location.
CREATE PROCEDURE proc_BindAMCInvoiceTerms(IN frmDate DATETIME, IN todate DATETIME, IN intCompany_Id INT,
    IN intCompany_Accounting_Year_ID INT, IN intLocation_ID INT)
BEGIN
    SELECT t.* FROM acc_amc_payment_terms t
     WHERE t.dtDueDate BETWEEN frmDate AND todate AND t.intCompany_Id = intCompany_Id
       AND t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID AND t.intLocation_ID = intLocation_ID
     ORDER BY t.dtDueDate, t.intAMCPaymentTermsId;
END //

-- Dal_PaymentTerms: the terms of a sale, purchase or AMC (Payment_Related_Id); I inserts, U
-- replaces its terms, D deletes them.
CREATE PROCEDURE Proc_InsertUpdate_SP_PayTerms(IN PaymTerm LONGTEXT, IN InstUpdt VARCHAR(10),
    IN SalesOrPurchaseOrAMC VARCHAR(20), IN Payment_Related_Id VARCHAR(20))
BEGIN
    DECLARE rid INT DEFAULT CAST(Payment_Related_Id AS SIGNED);
    IF InstUpdt IN ('U', 'D') THEN
        DELETE FROM acc_payment_terms
         WHERE acc_payment_terms.intPayment_Related_Id = rid AND acc_payment_terms.vcrSalesOrPurchaseOrAMC = SalesOrPurchaseOrAMC;
    END IF;
    IF InstUpdt IN ('I', 'U') THEN
        CALL xml_insert(PaymTerm, '/*/*', 'acc_payment_terms', 'intPayment_Related_Id', rid);
        UPDATE acc_payment_terms SET vcrSalesOrPurchaseOrAMC = SalesOrPurchaseOrAMC
         WHERE acc_payment_terms.intPayment_Related_Id = rid AND acc_payment_terms.vcrSalesOrPurchaseOrAMC IS NULL;
    END IF;
END //

-- PaymentFollowReport: the payments made in a date range (dates as 'yyyy-MM-dd' text) with their bills.
CREATE PROCEDURE GetAmountFollowup(IN DateFrom VARCHAR(30), IN DateTO VARCHAR(30))
BEGIN
    SELECT m.intAmountFollId, m.vcrBillNo, m.vcrInvType, m.numTotalAmount, d.dtPaymentDate, d.numPaidAmount
      FROM acc_amount_foll m JOIN acc_amount_foll_drec d ON d.intAmountFollId = m.intAmountFollId
     WHERE d.dtPaymentDate BETWEEN CAST(DateFrom AS DATETIME) AND CAST(DateTO AS DATETIME)
     ORDER BY d.dtPaymentDate, d.intAmountFollDrecId;
END //

-- Dal_Person: a person with past-company details; I inserts, U replaces the person of the XML's
-- key, D deletes it.
CREATE PROCEDURE proc_Insert_Person_Details(IN PersonDetails LONGTEXT, IN TaskOPrns VARCHAR(10), IN newClientcode INT,
    IN pastCompanycode INT, IN status VARCHAR(50), IN rbstatus VARCHAR(10), IN pastCompanyName VARCHAR(200),
    IN otherCopmayName VARCHAR(200), IN reasons VARCHAR(500))
BEGIN
    DECLARE pid INT DEFAULT xml_scalar(PersonDetails, '/*/intPersonId');
    IF TaskOPrns IN ('U', 'D') THEN
        DELETE FROM acc_person WHERE acc_person.intPersonId = pid;
    END IF;
    IF TaskOPrns IN ('I', 'U') THEN
        INSERT INTO acc_person (intPersonId, intNewClientcode, intPastCompanycode, vcrStatus, intRbStatus,
                                vcrPastCompanyName, vcrOtherCompanyName, vcrReasons)
        VALUES (NULLIF(pid, 0), newClientcode, pastCompanycode, status, CAST(rbstatus AS SIGNED),
                pastCompanyName, otherCopmayName, reasons);
    END IF;
END //

-- Common_Dal.getLedgerName (positional: the ledger id).
CREATE PROCEDURE Proc_Erp_Trn_Get_Vender_Details(IN intLedgerId INT)
BEGIN
    SELECT l.intLedgerId, l.vcrLedgerName FROM acc_ledger l WHERE l.intLedgerId = intLedgerId;
END //

-- Dal_SalesAllocation: I inserts, U replaces the allocation of the main XML's key; the scalar is
-- the allocation number.
CREATE PROCEDURE Proc_Sales_Allocation_Insert_Update(IN xmlSalesAllocationMain LONGTEXT,
    IN xmlSalesAllocationDrec LONGTEXT, IN EOprn VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT xml_scalar(xmlSalesAllocationMain, '/*/*[1]/intSalesAllocationId');
    IF EOprn = 'U' THEN
        DELETE FROM acc_sales_allocation_drec WHERE acc_sales_allocation_drec.intSalesAllocationId = id;
        DELETE FROM acc_sales_allocation WHERE acc_sales_allocation.intSalesAllocationId = id;
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(xmlSalesAllocationMain, '/*/*', 'acc_sales_allocation', 'intSalesAllocationId', IF(EOprn = 'U', id, NULL));
        IF EOprn = 'I' THEN
            SET id = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(xmlSalesAllocationDrec, '/*/*', 'acc_sales_allocation_drec', 'intSalesAllocationId', id);
        SELECT id AS intSalesAllocationId;
    END IF;
END //

-- Dl_StockRpt: per product, the quantity taken in by warehouse inwards of a cost centre and year
-- in a date range.
CREATE PROCEDURE proc_GetWarehousewiseStockReport(IN intCostCentreId INT, IN intCompany_Accounting_Year_ID INT,
    IN frmDate DATETIME, IN toDate DATETIME)
BEGIN
    SELECT p.intProductId, SUM(p.numQuantity) AS numQuantity
      FROM acc_warehouse_inward w JOIN acc_warehouse_inward_product p ON p.intWarehouseInwardId = w.intWarehouseInwardId
     WHERE w.intCostCentreId = intCostCentreId AND w.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND w.dtInwardDate BETWEEN frmDate AND toDate
     GROUP BY p.intProductId ORDER BY p.intProductId;
END //

-- Dl_StockRpt: per product, the quantity returned by a consignee's DC returns of a year in a date range.
CREATE PROCEDURE proc_GetLedgerwiseStockReport(IN intConsignee_Id INT, IN intCompany_Accounting_Year_ID INT,
    IN frmDate DATETIME, IN toDate DATETIME)
BEGIN
    SELECT d.intProductId, SUM(d.numRetQtyFourth) AS numRetQtyFourth
      FROM acc_dc_return m JOIN acc_dc_return_drec d ON d.intDC_Return_Id = m.intDC_Return_Id
     WHERE m.intConsignee_Id = intConsignee_Id AND m.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND m.DCReturn_Date BETWEEN frmDate AND toDate
     GROUP BY d.intProductId ORDER BY d.intProductId;
END //

-- dlWarehouse_IO: I inserts an inward of the given insertion type with its product line.
CREATE PROCEDURE proc_Insert_WarehouseInward(IN WarInward LONGTEXT, IN WarInwardProduct LONGTEXT,
    IN TaskOprns VARCHAR(10), IN InsertionType VARCHAR(50))
BEGIN
    DECLARE id INT;
    IF TaskOprns = 'I' THEN
        CALL xml_insert(WarInward, '/*', 'acc_warehouse_inward', 'intWarehouseInwardId', NULL);
        SET id = LAST_INSERT_ID();
        UPDATE acc_warehouse_inward SET vcrInsertionType = InsertionType WHERE acc_warehouse_inward.intWarehouseInwardId = id;
        CALL xml_insert(WarInwardProduct, '/*', 'acc_warehouse_inward_product', 'intWarehouseInwardId', id);
    END IF;
END //

-- dlWarehouse_IO.View_Service: the inwards with their products of a company, year, location and project.
CREATE PROCEDURE proc_GetServiceDetails(IN intCompany_Id INT, IN intCompany_Accounting_Year_ID INT,
    IN intLocation_ID INT, IN intProjectID INT)
BEGIN
    SELECT w.*, p.intWarehouseInwardProductId, p.intProductId, p.numQuantity
      FROM acc_warehouse_inward w JOIN acc_warehouse_inward_product p ON p.intWarehouseInwardId = w.intWarehouseInwardId
     WHERE w.intCompany_Id = intCompany_Id AND w.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND w.intLocation_ID = intLocation_ID AND w.intProjectID = intProjectID
     ORDER BY p.intWarehouseInwardProductId;
END //

-- dlWarehouse_IO.Single_Service: one inward by id and insertion type, with its line of the product.
CREATE PROCEDURE proc_SingleServiceDetails(IN ServiceId INT, IN Type VARCHAR(50), IN intProductId INT)
BEGIN
    SELECT w.*, p.intWarehouseInwardProductId, p.intProductId, p.numQuantity
      FROM acc_warehouse_inward w JOIN acc_warehouse_inward_product p ON p.intWarehouseInwardId = w.intWarehouseInwardId
     WHERE w.intWarehouseInwardId = ServiceId AND w.vcrInsertionType = Type AND p.intProductId = intProductId
     ORDER BY p.intWarehouseInwardProductId;
END //

-- DL_DC_Return: I inserts a DC return with its lines and account lines, U replaces the return of
-- the main XML's key.
CREATE PROCEDURE CRM_DC_Return_Operations(IN DC_Return_Main LONGTEXT, IN DC_Return_Drec LONGTEXT,
    IN DC_Return_Acc_Drec LONGTEXT, IN TaskOprns VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT xml_scalar(DC_Return_Main, '/*/intDC_Return_Id');
    IF TaskOprns = 'U' THEN
        DELETE FROM acc_dc_return_drec WHERE acc_dc_return_drec.intDC_Return_Id = id;
        DELETE FROM acc_dc_return_acc_drec WHERE acc_dc_return_acc_drec.intDC_Return_Id = id;
        DELETE FROM acc_dc_return WHERE acc_dc_return.intDC_Return_Id = id;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(DC_Return_Main, '/*', 'acc_dc_return', 'intDC_Return_Id', IF(TaskOprns = 'U', id, NULL));
        IF TaskOprns = 'I' THEN
            SET id = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(DC_Return_Drec, '/*/*', 'acc_dc_return_drec', 'intDC_Return_Id', id);
        CALL xml_insert(DC_Return_Acc_Drec, '/*/*', 'acc_dc_return_acc_drec', 'intDC_Return_Id', id);
    END IF;
END //

-- DL_Search_Dc_Return: the returned lines, filtered by the DC return code and sale order number
-- that the XML carries (an element left out filters nothing).
CREATE PROCEDURE Proc_DC_Return(IN searchpromts LONGTEXT)
BEGIN
    DECLARE code VARCHAR(50) DEFAULT xml_value(searchpromts, '/*/vcrDC_Return_Code');
    DECLARE orderNo VARCHAR(50) DEFAULT xml_value(searchpromts, '/*/vcrSale_Order_No');
    SELECT d.intDC_Return_Drec_Id, m.vcrDC_Return_Code, m.vcrSale_Order_No, l.vcrLedgerName, m.DCReturn_Date,
           d.numRetQtyFourth, d.vcrSizeName, m.Status, d.numFinalProductTotal, d.bitOutWard, d.bitReplace
      FROM acc_dc_return m JOIN acc_dc_return_drec d ON d.intDC_Return_Id = m.intDC_Return_Id
      LEFT JOIN acc_ledger l ON l.intLedgerId = m.intConsignee_Id
     WHERE (code IS NULL OR m.vcrDC_Return_Code = code) AND (orderNo IS NULL OR m.vcrSale_Order_No = orderNo)
     ORDER BY d.intDC_Return_Drec_Id;
END //

DELIMITER ;
