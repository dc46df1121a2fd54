-- Report procedures of DLReport: each returns the stored document its parameters name, the
-- master row first and its lines as a further result set, from the tables the module procedures
-- fill. Delivery challans and goods receipts are stored by no procedure in this code, so their
-- tables are here and hold what the reports need.

CREATE TABLE crm_dc (intDCId INT AUTO_INCREMENT PRIMARY KEY, vcrDCCode VARCHAR(50), dtDCDate DATETIME, intConsignee_Id INT);
CREATE TABLE crm_dc_drec (intDCDrecId INT AUTO_INCREMENT PRIMARY KEY, intDCId INT, intItemId INT, numQuantity DECIMAL(18, 3));
CREATE TABLE pur_grn (intGRNId INT AUTO_INCREMENT PRIMARY KEY, vcrGRNCode VARCHAR(50), dtGRNDate DATETIME, intVendorId INT);
CREATE TABLE pur_grn_drec (intGRNDrecId INT AUTO_INCREMENT PRIMARY KEY, intGRNId INT, intItemId INT, numQuantity DECIMAL(18, 3));

DELIMITER //
CREATE PROCEDURE CRM_GetQuotationDetailsForReport(IN intQuotationId INT)
BEGIN
    SELECT q.* FROM crm_quotation q WHERE q.intQuotationId = intQuotationId;
    SELECT p.* FROM crm_quotation_product p WHERE p.intQuotationId = intQuotationId ORDER BY p.intQuotationProductId;
END //

CREATE PROCEDURE AMCQuotation_Report(IN intQuotationId INT)
BEGIN
    SELECT q.* FROM cms_qtn q WHERE q.intQuotationId = intQuotationId;
    SELECT p.* FROM cms_qtn_product p WHERE p.intQuotationId = intQuotationId ORDER BY p.intQuotationProductId;
END //

-- The rates of a quotation; a vendor id of 0 and an empty rate type or vendor code mean all.
CREATE PROCEDURE PurchaseQuotationReport(IN id INT, IN RateType VARCHAR(20), IN intVendorId INT, IN vcrVendorcode VARCHAR(50))
BEGIN
    CREATE TEMPORARY TABLE pur_report_rate AS
        SELECT m.* FROM pur_rate_master m
         WHERE m.intQuotationID = id AND (intVendorId = 0 OR m.intVendorId = intVendorId)
           AND (IFNULL(RateType, '') = '' OR m.vcrRateType = RateType)
           AND (IFNULL(vcrVendorcode, '') = '' OR m.vcrVendorCode = vcrVendorcode);
    SELECT * FROM pur_report_rate ORDER BY intRateMasterId;
    SELECT p.* FROM pur_rate_product p JOIN pur_report_rate m ON m.intRateMasterId = p.intRateMasterId
     ORDER BY p.intRateMasterId;
    DROP TEMPORARY TABLE pur_report_rate;
END //

CREATE PROCEDURE CRM_SalesOrderReport(IN intSalesOrderId INT)
BEGIN
    SELECT o.* FROM crm_sales_order o WHERE o.intSalesOrderId = intSalesOrderId;
    SELECT d.* FROM crm_sales_order_drec d WHERE d.intSalesOrderId = intSalesOrderId ORDER BY d.intSalesOrderDrecId;
END //

CREATE PROCEDURE SalesDCReport(IN DCID INT)
BEGIN
    SELECT c.* FROM crm_dc c WHERE c.intDCId = DCID;
    SELECT d.* FROM crm_dc_drec d WHERE d.intDCId = DCID ORDER BY d.intDCDrecId;
END //

CREATE PROCEDURE GoodsReceiptNoteReport(IN invoiceId INT)
BEGIN
    SELECT g.* FROM pur_grn g WHERE g.intGRNId = invoiceId;
    SELECT d.* FROM pur_grn_drec d WHERE d.intGRNId = invoiceId ORDER BY d.intGRNDrecId;
END //

CREATE PROCEDURE CRM_SalesInvoiceReport(IN intInvoiceId INT)
BEGIN
    SELECT i.* FROM acc_final_invoice i WHERE i.intFinalInvoiceId = intInvoiceId;
    SELECT p.* FROM acc_final_invoice_si_product p WHERE p.intFinalInvoiceId = intInvoiceId ORDER BY p.intSIProductId;
END //

-- The invoice of an AMC: the AMC row names its invoice.
CREATE PROCEDURE AMCInvoiceReport(IN intAMCId INT)
BEGIN
    SELECT a.AMCId, i.* FROM cms_amc a JOIN cms_amc_invoice i ON i.InvoiceId = a.InvoiceId WHERE a.AMCId = intAMCId;
    SELECT p.* FROM cms_amc a JOIN cms_amc_invoice_product p ON p.InvoiceId = a.InvoiceId
     WHERE a.AMCId = intAMCId ORDER BY p.intInvoiceProductId;
END //

CREATE PROCEDURE PurchaseOrderReport(IN purchaseOrderID INT)
BEGIN
    SELECT o.* FROM pur_purchase_order o WHERE o.intPurchaseOrderId = purchaseOrderID;
    SELECT d.* FROM pur_po_drec d WHERE d.intPurchaseOrderId = purchaseOrderID;
END //

CREATE PROCEDURE ServiceReport(IN intServRec_ID INT)
BEGIN
    SELECT s.* FROM cms_service s WHERE s.intServRec_ID = intServRec_ID;
    SELECT p.* FROM cms_service_product p WHERE p.intServRec_ID = intServRec_ID ORDER BY p.intServiceProductId;
END //

-- An installation is a service record: the same report.
CREATE PROCEDURE CMS_InstallationReport(IN intServRec_ID INT)
BEGIN
    CALL ServiceReport(intServRec_ID);
END //

-- Complaints by company, accounting year, location, call status and date range (as given, time
-- of day included); an empty type, and an empty or 0 id, mean all.
CREATE PROCEDURE proc_CMSComplaintReport(IN intCompany_Id INT, IN intCompany_Accounting_Year_ID INT, IN intLocation_ID INT,
    IN intCallStatus INT, IN frmDate DATETIME, IN toDate DATETIME, IN sType VARCHAR(50), IN id VARCHAR(20))
BEGIN
    SELECT c.* FROM cms_complaint c
     WHERE c.intCompany_Id = intCompany_Id AND c.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND c.intLocation_ID = intLocation_ID AND c.intCallStatus = intCallStatus
       AND c.dtComplaintDate BETWEEN frmDate AND toDate
       AND (IFNULL(sType, '') = '' OR c.SType = sType)
       AND (IFNULL(id, '') IN ('', '0') OR c.intComplaintId = id)
     ORDER BY c.intComplaintId;
END //
DELIMITER ;
