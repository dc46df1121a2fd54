-- CRM sales: leads/enquiries, new clients, quotations, sales orders and tasks.
-- Column names are the entity member names, so xml_insert fills them from the XML that
-- CommonMethod.GetXML sends; the searches return the names the C# reads.

CREATE TABLE crm_enquiry (
    EnquiryId INT AUTO_INCREMENT PRIMARY KEY,
    intClientId INT,
    vcrEnquiryCode VARCHAR(50),
    CompanyName VARCHAR(200),
    vcrFullName VARCHAR(200),
    Mobile VARCHAR(50),
    Email VARCHAR(200),
    City VARCHAR(100),
    vcrShortDesc VARCHAR(500),
    dtEnquiryDate DATETIME,
    dtFollowUpDate DATETIME,
    BitActiveForQuotation INT,
    bitflag INT,
    Country VARCHAR(100),
    ProspectOrClient VARCHAR(50),
    FAX VARCHAR(50),
    CallType VARCHAR(50),
    Status VARCHAR(50),
    AnsStatus VARCHAR(50)
);

CREATE TABLE crm_enquiry_product (
    intProductId INT AUTO_INCREMENT PRIMARY KEY,
    EnquiryId INT,
    ItemName VARCHAR(100),
    Size INT
);

CREATE TABLE crm_new_client (
    intClientId INT AUTO_INCREMENT PRIMARY KEY,
    vcrDecider VARCHAR(200)
);

CREATE TABLE crm_destination (
    intDestinationId INT AUTO_INCREMENT PRIMARY KEY,
    intClientId INT
);

CREATE TABLE crm_person (
    intPersonId INT AUTO_INCREMENT PRIMARY KEY,
    intClientId INT
);

CREATE TABLE crm_quotation (
    intQuotationId INT AUTO_INCREMENT PRIMARY KEY,
    intEnquiryId INT,
    vcrQuotationCode VARCHAR(50),
    dtQuotationDate DATETIME,
    intTypeOfQuo INT,
    numGrandTotal DECIMAL(18, 2),
    intQuotationFirstLevel INT,
    intQuotationSecondLevel INT,
    intQuotationThirdLevel INT
);

CREATE TABLE crm_quotation_product (
    intQuotationProductId INT AUTO_INCREMENT PRIMARY KEY,
    intQuotationId INT
);

CREATE TABLE crm_quotation_tax (
    intQuotationTaxId INT AUTO_INCREMENT PRIMARY KEY,
    intQuotationId INT
);

CREATE TABLE crm_quotation_expenses (
    intQuotationExpensesId INT AUTO_INCREMENT PRIMARY KEY,
    intQuotationId INT
);

-- VAT by item, brand and size: read by CRM_Proc_GetVatTaxTypeAndVatAmount, written by no job here.
CREATE TABLE crm_vat (
    intVatId INT AUTO_INCREMENT PRIMARY KEY,
    intItemMasterId INT,
    intBrandId INT,
    intSizeId INT,
    vcrVatType VARCHAR(50),
    numVatAmount DECIMAL(18, 2)
);

CREATE TABLE crm_sales_order (
    intSalesOrderId INT AUTO_INCREMENT PRIMARY KEY,
    dtSalesOrderDate DATETIME,
    intConsignee_Id INT,
    SOStatus INT,
    PendingApproveStatus VARCHAR(50),
    intUserId INT,
    ExpiryDays INT,
    intCompany_Id INT,
    intCompany_Accounting_Year_ID INT,
    intLocation_ID INT
);

CREATE TABLE crm_sales_order_drec (
    intSalesOrderDrecId INT AUTO_INCREMENT PRIMARY KEY,
    intSalesOrderId INT,
    intItemId INT,
    intSizeId INT
);

CREATE TABLE crm_sales_order_add_drec (
    intSalesOrderAddDrecId INT AUTO_INCREMENT PRIMARY KEY,
    intSalesOrderId INT
);

CREATE TABLE crm_sales_order_incentive_user (
    intIncentiveUserId INT AUTO_INCREMENT PRIMARY KEY,
    intSalesOrderId INT
);

CREATE TABLE crm_sales_order_file (
    intFileId INT AUTO_INCREMENT PRIMARY KEY,
    intSalesOrderId INT
);

CREATE TABLE crm_sales_order_item_parameter (
    intParameterId INT AUTO_INCREMENT PRIMARY KEY,
    intSalesOrderId INT
);

CREATE TABLE crm_task (
    intTaskId INT AUTO_INCREMENT PRIMARY KEY,
    intTid INT,
    vcrEnter VARCHAR(200),
    intAssignId INT,
    intProjectId INT,
    intAssignById INT,
    vcrCreated VARCHAR(200),
    Subject VARCHAR(200),
    RelatedTo VARCHAR(200),
    CustomerName VARCHAR(200),
    dtDueDate DATETIME,
    dtReminderDate DATETIME,
    numAmount DECIMAL(18, 2),
    dtCreateDate DATETIME
);

CREATE TABLE crm_task_cashbank_pending (
    intPendingId INT AUTO_INCREMENT PRIMARY KEY,
    intTaskId INT
);

DELIMITER //

-- Leads/enquiries (DLNewLead): I inserts, U replaces the lead and its products, D deletes them.
CREATE PROCEDURE CRM_Enquiry(IN EnquiryMaster LONGTEXT, IN EnquiryProduct LONGTEXT, IN EOprn VARCHAR(10))
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(EnquiryMaster, '/NewLead/EnquiryId'), 0);
    IF EOprn IN ('U', 'D') THEN
        DELETE FROM crm_enquiry_product WHERE EnquiryId = id;
        DELETE FROM crm_enquiry WHERE EnquiryId = id;
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(EnquiryMaster, '/NewLead', 'crm_enquiry', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(EnquiryProduct, '/ArrayOfProduct/Product', 'crm_enquiry_product', 'EnquiryId', id);
    END IF;
END //

-- One enquiry and its products, by the EnquiryId inside a NewLead document; 0 gives all.
CREATE PROCEDURE CRM_BindSingleEnquiry(IN EnquiryId LONGTEXT)
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(EnquiryId, '/NewLead/EnquiryId'), 0);
    SELECT e.* FROM crm_enquiry e WHERE id = 0 OR e.EnquiryId = id ORDER BY e.EnquiryId;
    SELECT p.* FROM crm_enquiry_product p WHERE id = 0 OR p.EnquiryId = id ORDER BY p.intProductId;
END //

-- Enquiry search by the EnquirySearch document's CompanyName (missing or empty gives all).
CREATE PROCEDURE Crm_BindEnquirySearch(IN Searchprmts LONGTEXT)
BEGIN
    DECLARE company VARCHAR(200) DEFAULT IFNULL(xml_value(Searchprmts, '/EnquirySearch/CompanyName'), '');
    SELECT e.EnquiryId AS intEnquiryId, e.* FROM crm_enquiry e
     WHERE company = '' OR e.CompanyName = company ORDER BY e.EnquiryId;
END //

-- The enquiries (business opportunities) matching an EnquirySearch document, as the search.
CREATE PROCEDURE stp_mst_BoOprn(IN pxData LONGTEXT)
BEGIN
    DECLARE company VARCHAR(200) DEFAULT IFNULL(xml_value(pxData, '/EnquirySearch/CompanyName'), '');
    SELECT e.* FROM crm_enquiry e WHERE company = '' OR e.CompanyName = company ORDER BY e.EnquiryId;
END //

-- Task search: the EnquirySearch's CompanyName filters on the task's customer (empty gives all).
CREATE PROCEDURE proc_Crm_SearchTaskResult(IN SearchTask LONGTEXT)
BEGIN
    DECLARE company VARCHAR(200) DEFAULT IFNULL(xml_value(SearchTask, '/EnquirySearch/CompanyName'), '');
    SELECT t.* FROM crm_task t WHERE company = '' OR t.CustomerName = company ORDER BY t.intTaskId;
END //

-- New client with its enquiry, products, destinations and person: the client is the master of
-- the others, the enquiry the master of its products. U replaces them all, D deletes them.
CREATE PROCEDURE crm_save_new_client(IN lead LONGTEXT, IN products LONGTEXT, IN productpath VARCHAR(100),
    IN client LONGTEXT, IN destinations LONGTEXT, IN person LONGTEXT, IN oprn VARCHAR(10),
    IN decider VARCHAR(200), OUT enquiry INT)
BEGIN
    DECLARE clientid INT DEFAULT IFNULL(xml_scalar(client, '/NewClientEntity/intClientId'), 0);
    SET enquiry = IFNULL(xml_scalar(lead, '/NewLead/EnquiryId'), 0);
    IF oprn IN ('U', 'D') THEN
        DELETE FROM crm_destination WHERE intClientId = clientid;
        DELETE FROM crm_person WHERE intClientId = clientid;
        DELETE FROM crm_new_client WHERE intClientId = clientid;
        DELETE FROM crm_enquiry_product WHERE EnquiryId = enquiry;
        DELETE FROM crm_enquiry WHERE EnquiryId = enquiry;
    END IF;
    IF oprn IN ('I', 'U') THEN
        CALL xml_insert(client, '/NewClientEntity', 'crm_new_client', NULL, NULL);
        IF clientid = 0 THEN SET clientid = LAST_INSERT_ID(); END IF;
        UPDATE crm_new_client SET vcrDecider = decider WHERE intClientId = clientid;
        CALL xml_insert(lead, '/NewLead', 'crm_enquiry', 'intClientId', clientid);
        IF enquiry = 0 THEN SET enquiry = LAST_INSERT_ID(); END IF;
        CALL xml_insert(destinations, '/ArrayOfDestinationEntity/DestinationEntity', 'crm_destination', 'intClientId', clientid);
        CALL xml_insert(person, '/Customer', 'crm_person', 'intClientId', clientid);
        CALL xml_insert(products, productpath, 'crm_enquiry_product', 'EnquiryId', enquiry);
    END IF;
END //

-- One Product; answers with the enquiry id.
CREATE PROCEDURE CRM_NewClient_n_Destianton(IN EnquiryMaster LONGTEXT, IN EnquiryProduct LONGTEXT,
    IN NewClientxml LONGTEXT, IN newDestination LONGTEXT, IN PersonDetails LONGTEXT,
    IN EOprn VARCHAR(10), IN Decider VARCHAR(200))
BEGIN
    DECLARE enquiry INT;
    CALL crm_save_new_client(EnquiryMaster, EnquiryProduct, '/Product', NewClientxml, newDestination,
        PersonDetails, EOprn, Decider, enquiry);
    SELECT enquiry AS EnquiryId;
END //

-- A Product[]; the caller reads the affected-row count.
CREATE PROCEDURE CRM_NewClient_n_Destianton_temp(IN EnquiryMaster LONGTEXT, IN EnquiryProduct LONGTEXT,
    IN NewClientxml LONGTEXT, IN newDestination LONGTEXT, IN PersonDetails LONGTEXT,
    IN EOprn VARCHAR(10), IN Decider VARCHAR(200))
BEGIN
    DECLARE enquiry INT;
    CALL crm_save_new_client(EnquiryMaster, EnquiryProduct, '/ArrayOfProduct/Product', NewClientxml,
        newDestination, PersonDetails, EOprn, Decider, enquiry);
END //

-- Quotation with products and, when given (not NULL), taxes and expenses. U replaces what is
-- given, D deletes the quotation with all its rows. The quotation id comes back in qid.
CREATE PROCEDURE crm_save_quotation(IN mst LONGTEXT, IN products LONGTEXT, IN taxes LONGTEXT,
    IN expenses LONGTEXT, IN oprn VARCHAR(10), OUT qid INT)
BEGIN
    SET qid = IFNULL(xml_scalar(mst, '/Quotation/intQuotationId'), 0);
    IF oprn IN ('U', 'D') THEN
        DELETE FROM crm_quotation_product WHERE intQuotationId = qid;
        IF oprn = 'D' OR taxes IS NOT NULL THEN
            DELETE FROM crm_quotation_tax WHERE intQuotationId = qid;
        END IF;
        IF oprn = 'D' OR expenses IS NOT NULL THEN
            DELETE FROM crm_quotation_expenses WHERE intQuotationId = qid;
        END IF;
        DELETE FROM crm_quotation WHERE intQuotationId = qid;
    END IF;
    IF oprn IN ('I', 'U') THEN
        CALL xml_insert(mst, '/Quotation', 'crm_quotation', NULL, NULL);
        IF qid = 0 THEN SET qid = LAST_INSERT_ID(); END IF;
        CALL xml_insert(products, '/ArrayOfQuotationProduct/QuotationProduct', 'crm_quotation_product', 'intQuotationId', qid);
        CALL xml_insert(taxes, '/ArrayOfQuatation_Tax/Quatation_Tax', 'crm_quotation_tax', 'intQuotationId', qid);
        CALL xml_insert(expenses, '/ArrayOfQuatation_Expenses/Quatation_Expenses', 'crm_quotation_expenses', 'intQuotationId', qid);
    END IF;
END //

-- DLQuotation: master, products and taxes (no expenses); answers with the quotation id.
CREATE PROCEDURE Proc_Crm_QtnOperations_ForSO(IN xmlQtnMst LONGTEXT, IN xmlQtnProduct LONGTEXT, IN xmlQtnTax LONGTEXT,
    IN QtnOprn VARCHAR(10))
BEGIN
    DECLARE qid INT;
    CALL crm_save_quotation(xmlQtnMst, xmlQtnProduct, xmlQtnTax, NULL, QtnOprn, qid);
    SELECT qid AS intQuotationId;
END //

-- Dal_Quotation: master, products, taxes and expenses; answers with the quotation id.
CREATE PROCEDURE Proc_Crm_QtnOperations_New(IN xmlQtnMst LONGTEXT, IN xmlQtnProduct LONGTEXT,
    IN xmlQtnTax LONGTEXT, IN xmlQtnExpenses LONGTEXT, IN QtnOprn VARCHAR(10))
BEGIN
    DECLARE qid INT;
    CALL crm_save_quotation(xmlQtnMst, xmlQtnProduct, xmlQtnTax, xmlQtnExpenses, QtnOprn, qid);
    SELECT qid AS intQuotationId;
END //

-- The products of an enquiry, for a quotation; 0 gives all.
CREATE PROCEDURE Proc_Crm_GetProductDetailsViaEnquiryId(IN intEnquiryId INT)
BEGIN
    SELECT p.* FROM crm_enquiry_product p
     WHERE intEnquiryId = 0 OR p.EnquiryId = intEnquiryId ORDER BY p.intProductId;
END //

CREATE PROCEDURE CRM_Proc_GetVatTaxTypeAndVatAmount(IN MasterItemId INT, IN BrandId INT, IN SizeId INT)
BEGIN
    SELECT v.vcrVatType, v.numVatAmount FROM crm_vat v
     WHERE v.intItemMasterId = MasterItemId AND v.intBrandId = BrandId AND v.intSizeId = SizeId;
END //

-- Quotation search by the QuotationSearch document's intEnquiryId (0 gives all).
CREATE PROCEDURE Crm_Proc_BindQuotationSearch(IN Searchprmts LONGTEXT)
BEGIN
    DECLARE enquiry INT DEFAULT IFNULL(xml_scalar(Searchprmts, '/QuotationSearch/intEnquiryId'), 0);
    SELECT q.intQuotationId, q.intEnquiryId, e.vcrEnquiryCode, q.dtQuotationDate, q.vcrQuotationCode,
           q.intTypeOfQuo, q.numGrandTotal,
           IFNULL(q.intQuotationFirstLevel, 0) AS intQuotationFirstLevel,
           IFNULL(q.intQuotationSecondLevel, 0) AS intQuotationSecondLevel,
           IFNULL(q.intQuotationThirdLevel, 0) AS intQuotationThirdLevel,
           e.CompanyName AS vcrCompanyName
      FROM crm_quotation q LEFT JOIN crm_enquiry e ON e.EnquiryId = q.intEnquiryId
     WHERE enquiry = 0 OR q.intEnquiryId = enquiry ORDER BY q.intQuotationId;
END //

-- Sales order with its lines, additional lines, incentive users, files and item parameters:
-- I inserts, U replaces them all.
CREATE PROCEDURE CRM_proc_InsertSalesOrderWithXML_New(IN SalesOrder LONGTEXT, IN SalesDrec LONGTEXT,
    IN SalesAddDrec LONGTEXT, IN IncentiveUser LONGTEXT, IN TaskOprns VARCHAR(10),
    IN xmlfileinfo LONGTEXT, IN ItemParameterDetails LONGTEXT)
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(SalesOrder, '/SalesOrder/intSalesOrderId'), 0);
    IF TaskOprns = 'U' THEN
        DELETE FROM crm_sales_order_drec WHERE intSalesOrderId = id;
        DELETE FROM crm_sales_order_add_drec WHERE intSalesOrderId = id;
        DELETE FROM crm_sales_order_incentive_user WHERE intSalesOrderId = id;
        DELETE FROM crm_sales_order_file WHERE intSalesOrderId = id;
        DELETE FROM crm_sales_order_item_parameter WHERE intSalesOrderId = id;
        DELETE FROM crm_sales_order WHERE intSalesOrderId = id;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(SalesOrder, '/SalesOrder', 'crm_sales_order', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(SalesDrec, '/ArrayOfSalesOrderDrec/SalesOrderDrec', 'crm_sales_order_drec', 'intSalesOrderId', id);
        CALL xml_insert(SalesAddDrec, '/ArrayOfSalesOrderAddDrec_New/SalesOrderAddDrec_New', 'crm_sales_order_add_drec', 'intSalesOrderId', id);
        CALL xml_insert(IncentiveUser, '/ArrayOfEnt_IncentiveUser/Ent_IncentiveUser', 'crm_sales_order_incentive_user', 'intSalesOrderId', id);
        CALL xml_insert(xmlfileinfo, '/ArrayOfGet_fileupload/Get_fileupload', 'crm_sales_order_file', 'intSalesOrderId', id);
        CALL xml_insert(ItemParameterDetails, '/ArrayOfItemParameterDetails/ItemParameterDetails', 'crm_sales_order_item_parameter', 'intSalesOrderId', id);
    END IF;
END //

-- Sales orders for the report: each filter left 0 or empty gives all; the dates are
-- 'yyyy-MM-dd' text (to-date inclusive); item and size match the order's lines.
CREATE PROCEDURE CRM_proc_Search_SO_For_Report(IN intConsignee_Id INT, IN dtFromDate VARCHAR(30),
    IN dtToDate VARCHAR(30), IN SOStatus INT, IN PendingApproveStatus VARCHAR(50), IN intUserId INT,
    IN ExpiryDays INT, IN intItemId INT, IN intSizeId INT, IN intCompany_Id INT,
    IN intCompany_Accounting_Year_ID INT, IN intLocation_ID INT)
BEGIN
    SELECT so.* FROM crm_sales_order so
     WHERE (intConsignee_Id = 0 OR so.intConsignee_Id = intConsignee_Id)
       AND (IFNULL(dtFromDate, '') = '' OR so.dtSalesOrderDate >= CAST(dtFromDate AS DATE))
       AND (IFNULL(dtToDate, '') = '' OR so.dtSalesOrderDate < CAST(dtToDate AS DATE) + INTERVAL 1 DAY)
       AND (SOStatus = 0 OR so.SOStatus = SOStatus)
       AND (IFNULL(PendingApproveStatus, '') = '' OR so.PendingApproveStatus = PendingApproveStatus)
       AND (intUserId = 0 OR so.intUserId = intUserId)
       AND (ExpiryDays = 0 OR so.ExpiryDays = ExpiryDays)
       AND (intItemId = 0 OR EXISTS (SELECT 1 FROM crm_sales_order_drec d
                                     WHERE d.intSalesOrderId = so.intSalesOrderId AND d.intItemId = intItemId))
       AND (intSizeId = 0 OR EXISTS (SELECT 1 FROM crm_sales_order_drec d
                                     WHERE d.intSalesOrderId = so.intSalesOrderId AND d.intSizeId = intSizeId))
       AND (intCompany_Id = 0 OR so.intCompany_Id = intCompany_Id)
       AND (intCompany_Accounting_Year_ID = 0 OR so.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID)
       AND (intLocation_ID = 0 OR so.intLocation_ID = intLocation_ID)
     ORDER BY so.intSalesOrderId;
END //

-- Task with its pending cash-bank entries; Tid and Enter are stored on the task.
-- I inserts, U replaces, D deletes.
CREATE PROCEDURE proc_Crm_TaskMasterOperationsPending(IN TaskMaster LONGTEXT, IN CashBankDrecPending LONGTEXT,
    IN TaskOprns VARCHAR(10), IN Tid INT, IN Enter VARCHAR(200))
BEGIN
    DECLARE id INT DEFAULT IFNULL(xml_scalar(TaskMaster, '/Task/intTaskId'), 0);
    IF TaskOprns IN ('U', 'D') THEN
        DELETE FROM crm_task_cashbank_pending WHERE intTaskId = id;
        DELETE FROM crm_task WHERE intTaskId = id;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(TaskMaster, '/Task', 'crm_task', NULL, NULL);
        IF id = 0 THEN SET id = LAST_INSERT_ID(); END IF;
        UPDATE crm_task t SET t.intTid = Tid, t.vcrEnter = Enter WHERE t.intTaskId = id;
        CALL xml_insert(CashBankDrecPending, '/ArrayOfCashBankDrecPending/CashBankDrecPending', 'crm_task_cashbank_pending', 'intTaskId', id);
    END IF;
END //

-- Tasks filtered by each parameter (0 or empty gives all), then their pending entries.
CREATE PROCEDURE proc_GetSingleTaskDetails(IN intTaskId INT, IN intAssignId INT, IN intProjectId INT,
    IN intAssignById INT, IN intTid INT, IN vcrCreated VARCHAR(200))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS crm_task_found;
    CREATE TEMPORARY TABLE crm_task_found ENGINE = MEMORY
        SELECT t.intTaskId FROM crm_task t
         WHERE (intTaskId = 0 OR t.intTaskId = intTaskId)
           AND (intAssignId = 0 OR t.intAssignId = intAssignId)
           AND (intProjectId = 0 OR t.intProjectId = intProjectId)
           AND (intAssignById = 0 OR t.intAssignById = intAssignById)
           AND (intTid = 0 OR t.intTid = intTid)
           AND (IFNULL(vcrCreated, '') = '' OR t.vcrCreated = vcrCreated);
    SELECT t.* FROM crm_task t JOIN crm_task_found f ON f.intTaskId = t.intTaskId ORDER BY t.intTaskId;
    SELECT p.* FROM crm_task_cashbank_pending p JOIN crm_task_found f ON f.intTaskId = p.intTaskId
     ORDER BY p.intPendingId;
    DROP TEMPORARY TABLE crm_task_found;
END //

DELIMITER ;
