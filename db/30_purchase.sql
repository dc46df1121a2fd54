-- Purchase: vendors, items, enquiries and quotations to vendors, rate fitting and selection,
-- purchase orders and requisitions, document numbers. Columns are named like the entity members
-- (Entity/Purchase.cs) so that xml_insert fills them from the XML that CommonMethod.GetXML sends.

CREATE TABLE pur_vendor (intVendorId INT AUTO_INCREMENT PRIMARY KEY, intCompany_Id INT, intItemId INT, dtCreatedDate DATETIME);
CREATE TABLE pur_item (intItem_Master_Id INT AUTO_INCREMENT PRIMARY KEY, intCompany_Id INT, vcrItem_Name VARCHAR(200),
    intBrandID INT, intMain_Group_Id INT, intSub_Group_Id INT, intManufactured INT, intSuspended INT, intPurchase INT,
    intMaterial INT, intSold INT, intintermidiateProduct INT, intTradingAndNonTrading INT, intPackaging INT, intScrap INT);

-- Vendors bound to a quotation, and the mails sent to the vendors of an enquiry.
CREATE TABLE pur_quotation_vendor (intQuotationId INT, intVendorId INT);
CREATE TABLE pur_enquiry_vendor_mail (intEnquiryId INT, intVendorId INT);

-- Enquiry rates (sp_Trn_Purchase_EnquiryRateMaster_Operation_test) and, in the tables that have
-- intQuotationId, the lists saved against one quotation (sp_Trn_Purchase_Quotation_Operation).
CREATE TABLE pur_enquiry (intEnquiryId INT AUTO_INCREMENT PRIMARY KEY, vcrEnquiryCode VARCHAR(50), dtEnquiryDate DATETIME,
    intCompany_Id INT, intCompany_Accounting_Year_ID INT);
CREATE TABLE pur_enquiry_product (intEnquiryId INT, intItemId INT);
CREATE TABLE pur_enquiry_new_vendor (intEnquiryId INT, vcrVendorName VARCHAR(200));
CREATE TABLE pur_enquiry_vendor (intEnquiryId INT, intVendorId INT,
    intQuotationId INT, intCompany_Id INT, intCompany_Accounting_Year_ID INT, intLocation_Id INT);
CREATE TABLE pur_enquiry_client (intEnquiryId INT, intClientId INT,
    intQuotationId INT, intCompany_Id INT, intCompany_Accounting_Year_ID INT, intLocation_Id INT);
CREATE TABLE pur_enquiry_destination (intEnquiryId INT, intDestinationId INT, intClientId INT,
    intQuotationId INT, intCompany_Id INT, intCompany_Accounting_Year_ID INT, intLocation_Id INT);
CREATE TABLE pur_enquiry_person (intEnquiryId INT,
    intQuotationId INT, intCompany_Id INT, intCompany_Accounting_Year_ID INT, intLocation_Id INT);

-- Rate fitting (supplier rate quotes) and best-rate selection.
CREATE TABLE pur_rate_master (intRateMasterId INT AUTO_INCREMENT PRIMARY KEY, intQuotationID INT, intVendorId INT,
    vcrRateType VARCHAR(20), vcrVendorCode VARCHAR(50));
CREATE TABLE pur_rate_product (intRateMasterId INT, intItemId INT, intSizeId INT);
CREATE TABLE pur_rate_tax (intRateMasterId INT, intItemId INT, intBrandId INT, intSizeId INT);
CREATE TABLE pur_rate_expenses (intRateMasterId INT);
CREATE TABLE pur_rate_selection (intRateSelectionId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE pur_rate_selection_vendor (intRateSelectionId INT);

-- Purchase orders (ordinary and for production) and requisitions.
CREATE TABLE pur_purchase_order (intPurchaseOrderId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE pur_po_drec (intPurchaseOrderId INT);
CREATE TABLE pur_po_expenses_tax (intPurchaseOrderId INT);
CREATE TABLE pur_po_item_parameter (intPurchaseOrderId INT, intParameterId INT);
CREATE TABLE pur_po_scrap (intPurchaseOrderId INT);
CREATE TABLE pur_po_account (intPurchaseOrderId INT);
CREATE TABLE pur_po_raw_material (intPurchaseOrderId INT);
CREATE TABLE pur_po_packaging_material (intPurchaseOrderId INT);
CREATE TABLE pur_po_used_scrap (intPurchaseOrderId INT);
CREATE TABLE pur_po_used_scrap_drec (intPurchaseOrderId INT);
CREATE TABLE pur_requistion (intRequistionId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE pur_requistion_product (intRequistionId INT);

-- The last number given per document type and company.
CREATE TABLE pur_auto_id (vcrDocumentType VARCHAR(50) NOT NULL, intCompany_Id INT NOT NULL, intLastNo INT,
    PRIMARY KEY (vcrDocumentType, intCompany_Id));

DELIMITER //

-- A date passed as text ('yyyy-mm-dd', 'yyyy-mm-ddThh:mm:ss' or 'dd/mm/yyyy'); NULL when empty.
CREATE FUNCTION pur_date(s VARCHAR(40)) RETURNS DATETIME
DETERMINISTIC
BEGIN
    IF IFNULL(s, '') = '' THEN
        RETURN NULL;
    END IF;
    RETURN IF(s LIKE '%/%', STR_TO_DATE(s, '%d/%m/%Y'), STR_TO_DATE(LEFT(s, 10), '%Y-%m-%d'));
END //

-- ---------------------------------------------------------------- vendors and items

CREATE PROCEDURE Venders_InsertUpdate(IN vendorDetails LONGTEXT, IN TaskOPrns VARCHAR(10))
BEGIN
    IF TaskOPrns = 'U' THEN
        DELETE v FROM pur_vendor v
         WHERE FIND_IN_SET(v.intVendorId, REPLACE(ExtractValue(vendorDetails, '/ArrayOfVendor_Demo/Vendor_Demo/intVendorId'), ' ', ','));
    END IF;
    IF TaskOPrns IN ('I', 'U') THEN
        CALL xml_insert(vendorDetails, '/ArrayOfVendor_Demo/Vendor_Demo', 'pur_vendor', NULL, NULL);
    END IF;
END //

CREATE PROCEDURE Proc_GetItemDetail_For_Image_new(IN Item LONGTEXT, IN TaskOPrns VARCHAR(10))
BEGIN
    IF TaskOPrns = 'U' THEN
        DELETE i FROM pur_item i
         WHERE FIND_IN_SET(i.intItem_Master_Id, REPLACE(ExtractValue(Item, '/ArrayOfItem_Entity/Item_Entity/intItem_Master_Id'), ' ', ','));
    END IF;
    IF TaskOPrns IN ('I', 'U') THEN
        CALL xml_insert(Item, '/ArrayOfItem_Entity/Item_Entity', 'pur_item', NULL, NULL);
    END IF;
END //

-- Positional (ItemsDal): the 15 values in the order ItemsDal fills them. 0 or empty means any.
CREATE PROCEDURE usp_getItems(IN intCompany_Id INT, IN intItem_Master_Id INT, IN vcrItem_Name VARCHAR(200),
    IN intBrandID INT, IN intMain_Group_Id INT, IN intSub_Group_Id INT, IN intManufactured INT, IN intSuspended INT,
    IN intPurchase INT, IN intMaterial INT, IN intSold INT, IN intintermidiateProduct INT,
    IN intTradingAndNonTrading INT, IN intPackaging INT, IN intScrap INT)
BEGIN
    SELECT i.* FROM pur_item i
     WHERE (IFNULL(intCompany_Id, 0) = 0 OR i.intCompany_Id = intCompany_Id)
       AND (IFNULL(intItem_Master_Id, 0) = 0 OR i.intItem_Master_Id = intItem_Master_Id)
       AND (IFNULL(vcrItem_Name, '') = '' OR i.vcrItem_Name LIKE CONCAT('%', vcrItem_Name, '%'))
       AND (IFNULL(intBrandID, 0) = 0 OR i.intBrandID = intBrandID)
       AND (IFNULL(intMain_Group_Id, 0) = 0 OR i.intMain_Group_Id = intMain_Group_Id)
       AND (IFNULL(intSub_Group_Id, 0) = 0 OR i.intSub_Group_Id = intSub_Group_Id)
       AND (IFNULL(intManufactured, 0) = 0 OR i.intManufactured = intManufactured)
       AND (IFNULL(intSuspended, 0) = 0 OR i.intSuspended = intSuspended)
       AND (IFNULL(intPurchase, 0) = 0 OR i.intPurchase = intPurchase)
       AND (IFNULL(intMaterial, 0) = 0 OR i.intMaterial = intMaterial)
       AND (IFNULL(intSold, 0) = 0 OR i.intSold = intSold)
       AND (IFNULL(intintermidiateProduct, 0) = 0 OR i.intintermidiateProduct = intintermidiateProduct)
       AND (IFNULL(intTradingAndNonTrading, 0) = 0 OR i.intTradingAndNonTrading = intTradingAndNonTrading)
       AND (IFNULL(intPackaging, 0) = 0 OR i.intPackaging = intPackaging)
       AND (IFNULL(intScrap, 0) = 0 OR i.intScrap = intScrap)
     ORDER BY i.intItem_Master_Id;
END //

CREATE PROCEDURE Proc_Get_ItemDetailsWitItemID(IN intItem_Master_Id INT, IN intCompany_ID INT)
BEGIN
    SELECT i.* FROM pur_item i
     WHERE i.intItem_Master_Id = intItem_Master_Id AND i.intCompany_Id = intCompany_ID;
END //

CREATE PROCEDURE proc_Purchase_NewVendorSearch(IN FromDate VARCHAR(40), IN ToDate VARCHAR(40), IN ItemID INT)
BEGIN
    SELECT v.* FROM pur_vendor v
     WHERE v.intItemId = ItemID
       AND (pur_date(FromDate) IS NULL OR v.dtCreatedDate >= pur_date(FromDate))
       AND (pur_date(ToDate) IS NULL OR v.dtCreatedDate < pur_date(ToDate) + INTERVAL 1 DAY)
     ORDER BY v.intVendorId;
END //

-- ---------------------------------------------------------------- vendors of quotations and enquiries

CREATE PROCEDURE proc_Purchase_Insert_QuotationVendorDetails(IN QtnVen LONGTEXT)
BEGIN
    CALL xml_insert(QtnVen, '/ArrayOfQuotationVendor/QuotationVendor', 'pur_quotation_vendor', NULL, NULL);
END //

CREATE PROCEDURE proc_Purchase_Insert_EnquiryVendorMailDetails(IN EnqVen LONGTEXT)
BEGIN
    CALL xml_insert(EnqVen, '/ArrayOfEnquiryVendorMail/EnquiryVendorMail', 'pur_enquiry_vendor_mail', NULL, NULL);
END //

-- The vendors saved against the quotation in this company, location and accounting year.
CREATE PROCEDURE proc_Purchase_FindVendors(IN intQuotationId INT, IN intCompanyId INT, IN intLocationId INT, IN intCompanyAccId INT)
BEGIN
    SELECT v.*, ev.intQuotationId FROM pur_enquiry_vendor ev JOIN pur_vendor v ON v.intVendorId = ev.intVendorId
     WHERE ev.intQuotationId = intQuotationId AND ev.intCompany_Id = intCompanyId
       AND ev.intLocation_Id = intLocationId AND ev.intCompany_Accounting_Year_ID = intCompanyAccId
     ORDER BY v.intVendorId;
END //

CREATE PROCEDURE proc_Purchase_BindVendors_ByQtn_New_Latest(IN QtnId INT, IN intCompanyId INT)
BEGIN
    SELECT v.*, qv.intQuotationId FROM pur_quotation_vendor qv JOIN pur_vendor v ON v.intVendorId = qv.intVendorId
     WHERE qv.intQuotationId = QtnId AND v.intCompany_Id = intCompanyId
     ORDER BY v.intVendorId;
END //

CREATE PROCEDURE proc_Purchase_BindVendors_ByEnq(IN EnqId INT, IN intCompanyId INT)
BEGIN
    SELECT v.*, ev.intEnquiryId FROM pur_enquiry_vendor ev JOIN pur_vendor v ON v.intVendorId = ev.intVendorId
     WHERE ev.intEnquiryId = EnqId AND v.intCompany_Id = intCompanyId
     ORDER BY v.intVendorId;
END //

-- ---------------------------------------------------------------- enquiry searches

CREATE PROCEDURE proc_Bind_Purchase_EnqQtnSearchDetails(IN SearchFor VARCHAR(200), IN FromDate VARCHAR(40), IN ToDate VARCHAR(40),
    IN CompanyID INT, IN CompanyAccYearID INT)
BEGIN
    SELECT e.* FROM pur_enquiry e
     WHERE (IFNULL(SearchFor, '') = '' OR e.vcrEnquiryCode LIKE CONCAT('%', SearchFor, '%'))
       AND (pur_date(FromDate) IS NULL OR e.dtEnquiryDate >= pur_date(FromDate))
       AND (pur_date(ToDate) IS NULL OR e.dtEnquiryDate < pur_date(ToDate) + INTERVAL 1 DAY)
       AND e.intCompany_Id = CompanyID AND e.intCompany_Accounting_Year_ID = CompanyAccYearID
     ORDER BY e.intEnquiryId;
END //

CREATE PROCEDURE proc_Bind_sales_EnqsearchDetails(IN SearchFor VARCHAR(200), IN FromDate VARCHAR(40), IN ToDate VARCHAR(40))
BEGIN
    SELECT e.* FROM crm_enquiry e
     WHERE (IFNULL(SearchFor, '') = '' OR e.vcrEnquiryCode LIKE CONCAT('%', SearchFor, '%'))
       AND (pur_date(FromDate) IS NULL OR e.dtEnquiryDate >= pur_date(FromDate))
       AND (pur_date(ToDate) IS NULL OR e.dtEnquiryDate < pur_date(ToDate) + INTERVAL 1 DAY)
     ORDER BY e.EnquiryId;
END //

-- ---------------------------------------------------------------- enquiry rates and quotations

CREATE PROCEDURE sp_Trn_Purchase_EnquiryRateMaster_Operation_test(IN newDestination LONGTEXT, IN NewClientxml LONGTEXT,
    IN PersonDetails LONGTEXT, IN EnquiryRateMaster LONGTEXT, IN EnquiryRateProduct LONGTEXT, IN EnquiryRateVendor LONGTEXT,
    IN EnquiryRateNewVendor LONGTEXT, IN EOprn VARCHAR(10))
BEGIN
    DECLARE k INT DEFAULT IFNULL(xml_scalar(EnquiryRateMaster, '/EnquiryRateMaster/intEnquiryId'), 0);
    IF EOprn IN ('U', 'D') THEN
        DELETE FROM pur_enquiry_product WHERE intEnquiryId = k;
        DELETE FROM pur_enquiry_vendor WHERE intEnquiryId = k AND intQuotationId IS NULL;
        DELETE FROM pur_enquiry_new_vendor WHERE intEnquiryId = k;
        DELETE FROM pur_enquiry_client WHERE intEnquiryId = k AND intQuotationId IS NULL;
        DELETE FROM pur_enquiry_destination WHERE intEnquiryId = k AND intQuotationId IS NULL;
        DELETE FROM pur_enquiry_person WHERE intEnquiryId = k AND intQuotationId IS NULL;
        DELETE FROM pur_enquiry WHERE intEnquiryId = k;
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(EnquiryRateMaster, '/EnquiryRateMaster', 'pur_enquiry', NULL, NULL);
        IF k = 0 THEN
            SET k = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(EnquiryRateProduct, '/ArrayOfEnquiryRateProduct/EnquiryRateProduct', 'pur_enquiry_product', 'intEnquiryId', k);
        CALL xml_insert(EnquiryRateNewVendor, '/ArrayOfEnquiryRateNewVendor/EnquiryRateNewVendor', 'pur_enquiry_new_vendor', 'intEnquiryId', k);
        CALL xml_insert(NewClientxml, '/ArrayOfNewClientEntity/NewClientEntity', 'pur_enquiry_client', 'intEnquiryId', k);
        CALL xml_insert(newDestination, '/ArrayOfDestinationEntity/DestinationEntity', 'pur_enquiry_destination', 'intEnquiryId', k);
        CALL xml_insert(PersonDetails, '/ArrayOfEnquiryRatePersonsEntity/EnquiryRatePersonsEntity', 'pur_enquiry_person', 'intEnquiryId', k);
        CALL xml_insert(EnquiryRateVendor, '/ArrayOfEnquiryRateVendor/EnquiryRateVendor', 'pur_enquiry_vendor', 'intEnquiryId', k);
    END IF;
END //

-- The vendors, clients, destinations and persons of one quotation, kept per company, accounting
-- year and location (the scope proc_Purchase_FindVendors reads): I inserts, U deletes the
-- quotation's rows in that scope and re-inserts, D deletes them.
CREATE PROCEDURE sp_Trn_Purchase_Quotation_Operation(IN newDestination LONGTEXT, IN NewClientxml LONGTEXT,
    IN PersonDetails LONGTEXT, IN EnquiryRateVendor LONGTEXT, IN intQuotationId INT, IN intCompany_Accounting_Year_ID INT,
    IN intLocation_Id INT, IN intCompany_Id INT, IN EOprn VARCHAR(10))
BEGIN
    IF EOprn IN ('U', 'D') THEN
        DELETE t FROM pur_enquiry_client t WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id = intCompany_Id
           AND t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID AND t.intLocation_Id = intLocation_Id;
        DELETE t FROM pur_enquiry_destination t WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id = intCompany_Id
           AND t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID AND t.intLocation_Id = intLocation_Id;
        DELETE t FROM pur_enquiry_person t WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id = intCompany_Id
           AND t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID AND t.intLocation_Id = intLocation_Id;
        DELETE t FROM pur_enquiry_vendor t WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id = intCompany_Id
           AND t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID AND t.intLocation_Id = intLocation_Id;
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(NewClientxml, '/ArrayOfNewClientEntity/NewClientEntity', 'pur_enquiry_client', 'intQuotationId', intQuotationId);
        CALL xml_insert(newDestination, '/ArrayOfDestinationEntity/DestinationEntity', 'pur_enquiry_destination', 'intQuotationId', intQuotationId);
        CALL xml_insert(PersonDetails, '/ArrayOfEnquiryRatePersonsEntity/EnquiryRatePersonsEntity', 'pur_enquiry_person', 'intQuotationId', intQuotationId);
        CALL xml_insert(EnquiryRateVendor, '/ArrayOfEnquiryRateVendor/EnquiryRateVendor', 'pur_enquiry_vendor', 'intQuotationId', intQuotationId);
        UPDATE pur_enquiry_client t SET t.intCompany_Id = intCompany_Id, t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID,
               t.intLocation_Id = intLocation_Id WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id IS NULL;
        UPDATE pur_enquiry_destination t SET t.intCompany_Id = intCompany_Id, t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID,
               t.intLocation_Id = intLocation_Id WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id IS NULL;
        UPDATE pur_enquiry_person t SET t.intCompany_Id = intCompany_Id, t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID,
               t.intLocation_Id = intLocation_Id WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id IS NULL;
        UPDATE pur_enquiry_vendor t SET t.intCompany_Id = intCompany_Id, t.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID,
               t.intLocation_Id = intLocation_Id WHERE t.intQuotationId = intQuotationId AND t.intCompany_Id IS NULL;
    END IF;
END //

-- ---------------------------------------------------------------- rate fitting and selection

-- Operation codes: I insert, U and RP update (delete by key and re-insert), D delete. The scalar
-- is the master id.
CREATE PROCEDURE sp_Trn_Purchase_RateMaster_Operation_New_bk_New2(IN xmlRateMst LONGTEXT, IN xmlRateProduct LONGTEXT,
    IN xmlRateTax LONGTEXT, IN xmlRateExpenses LONGTEXT, IN RateOprn VARCHAR(10))
BEGIN
    DECLARE k INT DEFAULT IFNULL(xml_scalar(xmlRateMst, '/RateMaster/intRateMasterId'), 0);
    IF RateOprn IN ('U', 'RP', 'D') THEN
        DELETE FROM pur_rate_product WHERE intRateMasterId = k;
        DELETE FROM pur_rate_tax WHERE intRateMasterId = k;
        DELETE FROM pur_rate_expenses WHERE intRateMasterId = k;
        DELETE FROM pur_rate_master WHERE intRateMasterId = k;
    END IF;
    IF RateOprn IN ('I', 'U', 'RP') THEN
        CALL xml_insert(xmlRateMst, '/RateMaster', 'pur_rate_master', NULL, NULL);
        IF k = 0 THEN
            SET k = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(xmlRateProduct, '/ArrayOfRateProduct/RateProduct', 'pur_rate_product', 'intRateMasterId', k);
        CALL xml_insert(xmlRateTax, '/ArrayOfRateFitting_Tax/RateFitting_Tax', 'pur_rate_tax', 'intRateMasterId', k);
        CALL xml_insert(xmlRateExpenses, '/ArrayOfRateFitting_Expenses/RateFitting_Expenses', 'pur_rate_expenses', 'intRateMasterId', k);
    END IF;
    SELECT k AS intRateMasterId;
END //

-- The rate products of a quotation's rate masters; 0 means every quotation.
CREATE PROCEDURE sp_Trn_Purchase_RateMaster_ProductDetails(IN intQuotationId INT)
BEGIN
    SELECT m.intQuotationID, m.intVendorId, p.* FROM pur_rate_master m JOIN pur_rate_product p ON p.intRateMasterId = m.intRateMasterId
     WHERE IFNULL(intQuotationId, 0) = 0 OR m.intQuotationID = intQuotationId
     ORDER BY m.intRateMasterId, p.intItemId;
END //

CREATE PROCEDURE Trn_Purchase_RateMaster_GetTaxDetails(IN MasterItemId INT, IN BrandId INT, IN SizeId INT)
BEGIN
    SELECT t.* FROM pur_rate_tax t
     WHERE t.intItemId = MasterItemId AND t.intBrandId = BrandId AND t.intSizeId = SizeId;
END //

-- The items of a quotation: the products of its rate masters, with the item's details.
CREATE PROCEDURE proc_Purchase_GetItemDetails(IN QtnId INT)
BEGIN
    SELECT DISTINCT p.intItemId, p.intSizeId, i.vcrItem_Name
      FROM pur_rate_master m JOIN pur_rate_product p ON p.intRateMasterId = m.intRateMasterId
      LEFT JOIN pur_item i ON i.intItem_Master_Id = p.intItemId
     WHERE m.intQuotationID = QtnId
     ORDER BY p.intItemId, p.intSizeId;
END //

-- The vendors that quoted a rate for one item and size in a quotation.
CREATE PROCEDURE proc_Purchase_VendorItemSelection(IN intQuotationId INT, IN intItemId INT, IN intSizeId INT)
BEGIN
    SELECT m.intRateMasterId, m.intVendorId, p.intItemId, p.intSizeId
      FROM pur_rate_master m JOIN pur_rate_product p ON p.intRateMasterId = m.intRateMasterId
     WHERE m.intQuotationID = intQuotationId AND p.intItemId = intItemId AND p.intSizeId = intSizeId
     ORDER BY m.intVendorId;
END //

-- Insert only ("I"); the scalar is the new selection's id.
CREATE PROCEDURE proc_Purchase_RateSelection_Operations(IN xmlRateSelection LONGTEXT, IN xmlRateVendorSelection LONGTEXT, IN Oprn VARCHAR(10))
BEGIN
    DECLARE k INT DEFAULT 0;
    IF Oprn = 'I' THEN
        CALL xml_insert(xmlRateSelection, '/BestRateSelectionMaster', 'pur_rate_selection', NULL, NULL);
        SET k = LAST_INSERT_ID();
        CALL xml_insert(xmlRateVendorSelection, '/ArrayOfBestRate_VendorProductAlloted/BestRate_VendorProductAlloted',
            'pur_rate_selection_vendor', 'intRateSelectionId', k);
    END IF;
    SELECT k AS intRateSelectionId;
END //

-- ---------------------------------------------------------------- purchase orders and requisitions

-- I insert, U update (delete by key and re-insert); the scalar is the order's id.
CREATE PROCEDURE proc_PurchaseOrder_Operations(IN PurchaseOrder LONGTEXT, IN PurchaseOrderDrec LONGTEXT,
    IN xmlPurchaseExpenses LONGTEXT, IN TaskOprns VARCHAR(10), IN ItemParameterDetails LONGTEXT)
BEGIN
    DECLARE k INT DEFAULT IFNULL(xml_scalar(PurchaseOrder, '/PurchaseOrder/intPurchaseOrderId'), 0);
    IF TaskOprns = 'U' THEN
        DELETE FROM pur_po_drec WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_expenses_tax WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_item_parameter WHERE intPurchaseOrderId = k;
        DELETE FROM pur_purchase_order WHERE intPurchaseOrderId = k;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(PurchaseOrder, '/PurchaseOrder', 'pur_purchase_order', NULL, NULL);
        IF k = 0 THEN
            SET k = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(PurchaseOrderDrec, '/ArrayOfPurchaseOrderDrec/PurchaseOrderDrec', 'pur_po_drec', 'intPurchaseOrderId', k);
        CALL xml_insert(xmlPurchaseExpenses, '/ArrayOfPurchaseOrderExpenses_Tax/PurchaseOrderExpenses_Tax', 'pur_po_expenses_tax', 'intPurchaseOrderId', k);
        CALL xml_insert(ItemParameterDetails, '/ArrayOfItemParameterDetails/ItemParameterDetails', 'pur_po_item_parameter', 'intPurchaseOrderId', k);
    END IF;
    SELECT k AS intPurchaseOrderId;
END //

CREATE PROCEDURE proc_PurchaseOrderForProduction_Operations(IN PurchaseOrder LONGTEXT, IN PurchaseOrderDrec LONGTEXT,
    IN PurchaseOrderScrap LONGTEXT, IN PurchaseOrderAccount LONGTEXT, IN PurchseOrderRawMaterial LONGTEXT,
    IN PurchseOrderPackagingMaterial LONGTEXT, IN UsedScrap LONGTEXT, IN UsedScrapdrec LONGTEXT, IN TaskOprns VARCHAR(10))
BEGIN
    DECLARE k INT DEFAULT IFNULL(xml_scalar(PurchaseOrder, '/PurchaseOrder/intPurchaseOrderId'), 0);
    IF TaskOprns = 'U' THEN
        DELETE FROM pur_po_drec WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_scrap WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_account WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_raw_material WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_packaging_material WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_used_scrap WHERE intPurchaseOrderId = k;
        DELETE FROM pur_po_used_scrap_drec WHERE intPurchaseOrderId = k;
        DELETE FROM pur_purchase_order WHERE intPurchaseOrderId = k;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(PurchaseOrder, '/PurchaseOrder', 'pur_purchase_order', NULL, NULL);
        IF k = 0 THEN
            SET k = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(PurchaseOrderDrec, '/ArrayOfPurchaseOrderDrec/PurchaseOrderDrec', 'pur_po_drec', 'intPurchaseOrderId', k);
        CALL xml_insert(PurchaseOrderScrap, '/ArrayOfPurchaseOrderScrap/PurchaseOrderScrap', 'pur_po_scrap', 'intPurchaseOrderId', k);
        CALL xml_insert(PurchaseOrderAccount, '/ArrayOfPurchaseOrderAccountNew/PurchaseOrderAccountNew', 'pur_po_account', 'intPurchaseOrderId', k);
        CALL xml_insert(PurchseOrderRawMaterial, '/ArrayOfPurchaseOrderRawMaterial/PurchaseOrderRawMaterial', 'pur_po_raw_material', 'intPurchaseOrderId', k);
        CALL xml_insert(PurchseOrderPackagingMaterial, '/ArrayOfPurchaseOrderPackagingMaterial/PurchaseOrderPackagingMaterial', 'pur_po_packaging_material', 'intPurchaseOrderId', k);
        CALL xml_insert(UsedScrap, '/ArrayOfUsed_ScrapDetails_Main/Used_ScrapDetails_Main', 'pur_po_used_scrap', 'intPurchaseOrderId', k);
        CALL xml_insert(UsedScrapdrec, '/ArrayOfUsed_ScrapDetails_Drec/Used_ScrapDetails_Drec', 'pur_po_used_scrap_drec', 'intPurchaseOrderId', k);
    END IF;
    SELECT k AS intPurchaseOrderId;
END //

CREATE PROCEDURE proc_Requistion_Operations(IN xmlReqMaster LONGTEXT, IN xmlReqProduct LONGTEXT, IN TaskOprns VARCHAR(10))
BEGIN
    DECLARE k INT DEFAULT IFNULL(xml_scalar(xmlReqMaster, '/PurchaseRequistion/intRequistionId'), 0);
    IF TaskOprns = 'U' THEN
        DELETE FROM pur_requistion_product WHERE intRequistionId = k;
        DELETE FROM pur_requistion WHERE intRequistionId = k;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(xmlReqMaster, '/PurchaseRequistion', 'pur_requistion', NULL, NULL);
        IF k = 0 THEN
            SET k = LAST_INSERT_ID();
        END IF;
        CALL xml_insert(xmlReqProduct, '/ArrayOfPurchaseRequistionProduct/PurchaseRequistionProduct', 'pur_requistion_product', 'intRequistionId', k);
    END IF;
    SELECT k AS intRequistionId;
END //

-- ---------------------------------------------------------------- document numbers

-- The next number of the document type and company the XML asks for, after the numbers already
-- given, with the XML's prefix. A type's first number comes in the first of two result sets, every
-- later one in the second (the other set has no rows); the caller reads IDNo from either.
CREATE PROCEDURE Proc_Generate_All_String_Number_For_ID(IN Parameter LONGTEXT)
BEGIN
    DECLARE t VARCHAR(50) DEFAULT IFNULL(xml_value(Parameter, '/AutoGenerateID/vcrDocumentType'), '');
    DECLARE c INT DEFAULT IFNULL(xml_scalar(Parameter, '/AutoGenerateID/intCompany_Id'), 0);
    DECLARE p VARCHAR(50) DEFAULT IFNULL(xml_value(Parameter, '/AutoGenerateID/vcrPrefix'), '');
    DECLARE n INT;
    SELECT a.intLastNo INTO n FROM pur_auto_id a WHERE a.vcrDocumentType = t AND a.intCompany_Id = c;
    IF n IS NULL THEN
        INSERT INTO pur_auto_id (vcrDocumentType, intCompany_Id, intLastNo) VALUES (t, c, 1);
        SELECT CONCAT(p, 1) AS IDNo;
        SELECT '' AS IDNo FROM DUAL WHERE FALSE;
    ELSE
        UPDATE pur_auto_id a SET a.intLastNo = n + 1 WHERE a.vcrDocumentType = t AND a.intCompany_Id = c;
        SELECT '' AS IDNo FROM DUAL WHERE FALSE;
        SELECT CONCAT(p, n + 1) AS IDNo;
    END IF;
END //

DELIMITER ;
