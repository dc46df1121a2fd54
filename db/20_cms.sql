-- Service (CMS) and AMC: enquiries, tasks, AMC quotations, service records, complaints,
-- warranties/AMCs, AMC invoices and service-man allotments. Columns are named like the entity
-- members that fill them (xml_insert); a parameter named like a column shadows it, so columns
-- are always qualified. In the searches an unset filter (0 or empty) selects all.

-- New-client enquiries (DLNewEnquiry): NewEnquiry, Product[], newClientEntity,
-- CMS DestinationEntity[] and CMS Customer; Decider comes as its own parameter.
CREATE TABLE cms_enquiry (
    EnquiryId INT AUTO_INCREMENT PRIMARY KEY, EnquiryFor INT, EnquiryType INT, UserId INT,
    DealStage VARCHAR(50), dtEnquiryDate DATETIME, Status VARCHAR(50), vcrStatus VARCHAR(50),
    CustomerId INT, Decider VARCHAR(50)
);
CREATE TABLE cms_enquiry_product (
    intEnquiryProductId INT AUTO_INCREMENT PRIMARY KEY, EnquiryId INT, ItemName VARCHAR(100), Size INT
);
CREATE TABLE cms_enquiry_client (
    intClientId INT AUTO_INCREMENT PRIMARY KEY, EnquiryId INT, Clienttype VARCHAR(50),
    BussinessType INT, StreetName VARCHAR(100), City INT
);
CREATE TABLE cms_enquiry_destination (intDestinationId INT AUTO_INCREMENT PRIMARY KEY, EnquiryId INT);
CREATE TABLE cms_enquiry_person (intPersonId INT AUTO_INCREMENT PRIMARY KEY, EnquiryId INT);

-- Task assignments (CMSdlTask): TaskMaster, AccountCashBankDrecPending[], TaskallocationDetails.
CREATE TABLE cms_task (intTaskId INT AUTO_INCREMENT PRIMARY KEY, intProjectId INT);
CREATE TABLE cms_task_pending (intPendingId INT AUTO_INCREMENT PRIMARY KEY, intTaskId INT);
CREATE TABLE cms_task_allocation (intAssignId INT AUTO_INCREMENT PRIMARY KEY, intTaskId INT);

-- AMC quotations (CMS DLQuotation): AMCQuotationMaster, AMCQuotationProductMaster[].
CREATE TABLE cms_qtn (
    intQuotationId INT AUTO_INCREMENT PRIMARY KEY, intEnquiryId INT, vcrQuotationCode VARCHAR(50),
    dtQuotationDate DATETIME, intCustLedgerId INT, vcrVendorName VARCHAR(100),
    vcrCompanyName VARCHAR(100), bitFinalizeForAMC INT
);
CREATE TABLE cms_qtn_product (intQuotationProductId INT AUTO_INCREMENT PRIMARY KEY, intQuotationId INT);

-- Service records (DL_AllotedServiceSearch); comments and follow-up date come from
-- dlSM_DC.Update_SM_Details.
CREATE TABLE cms_service (
    intServRec_ID INT AUTO_INCREMENT PRIMARY KEY, vcrServiceID VARCHAR(50), intReason INT,
    value VARCHAR(100), intCallStatus INT, dtDate DATETIME, intLedgerID INT,
    vcrLedgerName VARCHAR(100), dtFollowUpDate DATETIME, vcrAllotedComments VARCHAR(500)
);
CREATE TABLE cms_service_product (intServiceProductId INT AUTO_INCREMENT PRIMARY KEY, intServRec_ID INT);
CREATE TABLE cms_service_feedback (intFeedbackId INT AUTO_INCREMENT PRIMARY KEY, intServRec_ID INT);
CREATE TABLE cms_service_person (intServicePersonId INT AUTO_INCREMENT PRIMARY KEY, intServRec_ID INT, SM_Id INT);
CREATE TABLE cms_service_outward (intOutwardProductId INT AUTO_INCREMENT PRIMARY KEY, intServRec_ID INT);

-- Complaints (DLCompaint): ComplaintDetails.
CREATE TABLE cms_complaint (
    intComplaintId INT AUTO_INCREMENT PRIMARY KEY, AMCId INT, intCompany_Id INT,
    intCompany_Accounting_Year_ID INT, intLocation_ID INT, intCallStatus INT, dtComplaintDate DATETIME,
    SType VARCHAR(50)
);

-- Warranties/AMCs (dlSM_DC.Add_Warranty: CreateWarranty), read by the complaint search, the
-- warranty look-ups, the customer details and the expiring-AMC list.
CREATE TABLE cms_amc (
    AMCId INT AUTO_INCREMENT PRIMARY KEY, InvoiceId INT, AMCCode VARCHAR(50), BillNo VARCHAR(50),
    CustomerId INT, CompanyName VARCHAR(100), ContactPerson VARCHAR(100), Mobile1 VARCHAR(30),
    Email VARCHAR(100), Location VARCHAR(100), AMCType VARCHAR(50), servicetype VARCHAR(50),
    Address VARCHAR(200), dtAMCStartDate DATETIME, dtAMCEndDate DATETIME, vcrNote VARCHAR(500),
    WarrantyExpiry DATETIME, intCompany_Id INT, intCompany_Accounting_Year_ID INT,
    intLocation_ID INT, intProjectID INT
);

-- AMC invoices (DLAMCInvoice): Enty_AMC_Invoice, Enty_AMC_Invoice_Product[], Enty_AMC_Invoice_Account[].
CREATE TABLE cms_amc_invoice (InvoiceId INT AUTO_INCREMENT PRIMARY KEY);
CREATE TABLE cms_amc_invoice_product (intInvoiceProductId INT AUTO_INCREMENT PRIMARY KEY, InvoiceId INT);
CREATE TABLE cms_amc_invoice_account (intInvoiceAccountId INT AUTO_INCREMENT PRIMARY KEY, InvoiceId INT);

-- Service men allotted to DCs (dlSM_DC): UnAllotSMForDC (the DC) and AllotedSMToDC[].
CREATE TABLE cms_sm_dc (
    intAllotId INT AUTO_INCREMENT PRIMARY KEY, intDCId INT, SM_Id INT, vcrDCStatus VARCHAR(50)
);

DELIMITER //

-- ---------------------------------------------------------------- reports (CMSReportDal)
-- Bit is taken but selects nothing: no name or caller tells what it means.
CREATE PROCEDURE proc_SearchEnquiryForReport(IN EnquiryFor INT, IN Clienttype VARCHAR(50),
    IN EnquiryType INT, IN UserId INT, IN intDealStage VARCHAR(50), IN FromDate VARCHAR(30),
    IN ToDate VARCHAR(30), IN ItemName VARCHAR(100), IN Size INT, IN BussinessType INT,
    IN StreetName VARCHAR(100), IN City INT, IN Status VARCHAR(50), IN Bit INT,
    IN Decider VARCHAR(50), IN vcrStatus VARCHAR(50))
BEGIN
    SELECT e.*, c.Clienttype, c.BussinessType, c.StreetName, c.City
      FROM cms_enquiry e LEFT JOIN cms_enquiry_client c ON c.EnquiryId = e.EnquiryId
     WHERE (IFNULL(EnquiryFor, 0) = 0 OR e.EnquiryFor = EnquiryFor)
       AND (IFNULL(Clienttype, '') = '' OR c.Clienttype = Clienttype)
       AND (IFNULL(EnquiryType, 0) = 0 OR e.EnquiryType = EnquiryType)
       AND (IFNULL(UserId, 0) = 0 OR e.UserId = UserId)
       AND (IFNULL(intDealStage, '') = '' OR e.DealStage = intDealStage)
       AND (IFNULL(FromDate, '') = '' OR e.dtEnquiryDate >= CAST(FromDate AS DATE))
       AND (IFNULL(ToDate, '') = '' OR e.dtEnquiryDate < CAST(ToDate AS DATE) + INTERVAL 1 DAY)
       AND (IFNULL(ItemName, '') = '' OR EXISTS (SELECT 1 FROM cms_enquiry_product p
            WHERE p.EnquiryId = e.EnquiryId AND p.ItemName = ItemName))
       AND (IFNULL(Size, 0) = 0 OR EXISTS (SELECT 1 FROM cms_enquiry_product p
            WHERE p.EnquiryId = e.EnquiryId AND p.Size = Size))
       AND (IFNULL(BussinessType, 0) = 0 OR c.BussinessType = BussinessType)
       AND (IFNULL(StreetName, '') = '' OR c.StreetName = StreetName)
       AND (IFNULL(City, 0) = 0 OR c.City = City)
       AND (IFNULL(Status, '') = '' OR e.Status = Status)
       AND (IFNULL(Decider, '') = '' OR e.Decider = Decider)
       AND (IFNULL(vcrStatus, '') = '' OR e.vcrStatus = vcrStatus)
     ORDER BY e.EnquiryId;
END //

-- EnquiryId and CustomerId come as text; '' or '0' selects all. Bit selects nothing (see above).
CREATE PROCEDURE proc_SearchEnquiryForTask(IN Clienttype VARCHAR(50), IN EnquiryType INT,
    IN UserId INT, IN FromDate VARCHAR(30), IN ToDate VARCHAR(30), IN Status VARCHAR(50),
    IN EnquiryId VARCHAR(20), IN CustomerId VARCHAR(20), IN Bit INT)
BEGIN
    SELECT e.*, c.Clienttype
      FROM cms_enquiry e LEFT JOIN cms_enquiry_client c ON c.EnquiryId = e.EnquiryId
     WHERE (IFNULL(Clienttype, '') = '' OR c.Clienttype = Clienttype)
       AND (IFNULL(EnquiryType, 0) = 0 OR e.EnquiryType = EnquiryType)
       AND (IFNULL(UserId, 0) = 0 OR e.UserId = UserId)
       AND (IFNULL(FromDate, '') = '' OR e.dtEnquiryDate >= CAST(FromDate AS DATE))
       AND (IFNULL(ToDate, '') = '' OR e.dtEnquiryDate < CAST(ToDate AS DATE) + INTERVAL 1 DAY)
       AND (IFNULL(Status, '') = '' OR e.Status = Status)
       AND (IFNULL(EnquiryId, '') IN ('', '0') OR e.EnquiryId = CAST(EnquiryId AS INT))
       AND (IFNULL(CustomerId, '') IN ('', '0') OR e.CustomerId = CAST(CustomerId AS INT))
     ORDER BY e.EnquiryId;
END //

-- ---------------------------------------------------------------- tasks (CMSdlTask)
CREATE PROCEDURE sp_TaskMasterOperations(IN TaskMaster LONGTEXT, IN AccountCashBankDrecPending LONGTEXT,
    IN TaskallocationDetails LONGTEXT, IN TaskOprns VARCHAR(5))
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(TaskMaster, '/TaskMaster/intTaskId'), 0);
    IF TaskOprns IN ('U', 'D') THEN
        DELETE FROM cms_task_pending WHERE cms_task_pending.intTaskId = v_id;
        DELETE FROM cms_task_allocation WHERE cms_task_allocation.intTaskId = v_id;
        DELETE FROM cms_task WHERE cms_task.intTaskId = v_id;
    END IF;
    IF TaskOprns IN ('I', 'U') THEN
        CALL xml_insert(TaskMaster, '/TaskMaster', 'cms_task', NULL, NULL);
        IF v_id = 0 THEN SET v_id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(AccountCashBankDrecPending, '/ArrayOfAccountCashBankDrecPending/AccountCashBankDrecPending',
                        'cms_task_pending', 'intTaskId', v_id);
        CALL xml_insert(TaskallocationDetails, '/TaskallocationDetails', 'cms_task_allocation', 'intTaskId', v_id);
    END IF;
END //

-- The task with its allocation, then its pending cash/bank entries.
CREATE PROCEDURE proc_GetSingleTaskEnqDetails(IN intTaskId INT, IN intAssignId INT, IN intProjectId INT)
BEGIN
    SELECT t.intTaskId, t.intProjectId, a.intAssignId
      FROM cms_task t JOIN cms_task_allocation a ON a.intTaskId = t.intTaskId
     WHERE t.intTaskId = intTaskId AND a.intAssignId = intAssignId AND t.intProjectId = intProjectId;
    SELECT p.* FROM cms_task_pending p
     WHERE p.intTaskId = intTaskId
       AND EXISTS (SELECT 1 FROM cms_task t WHERE t.intTaskId = p.intTaskId AND t.intProjectId = intProjectId)
     ORDER BY p.intPendingId;
END //

-- ---------------------------------------------------------------- enquiries (DLNewEnquiry)
CREATE PROCEDURE proc_CMS_NewClient(IN EnquiryMaster LONGTEXT, IN EnquiryProduct LONGTEXT,
    IN NewClientxml LONGTEXT, IN newDestination LONGTEXT, IN PersonDetails LONGTEXT,
    IN EOprn VARCHAR(5), IN Decider VARCHAR(50))
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(EnquiryMaster, '/NewEnquiry/EnquiryId'), 0);
    IF EOprn IN ('U', 'D') THEN
        DELETE FROM cms_enquiry_product WHERE cms_enquiry_product.EnquiryId = v_id;
        DELETE FROM cms_enquiry_client WHERE cms_enquiry_client.EnquiryId = v_id;
        DELETE FROM cms_enquiry_destination WHERE cms_enquiry_destination.EnquiryId = v_id;
        DELETE FROM cms_enquiry_person WHERE cms_enquiry_person.EnquiryId = v_id;
        DELETE FROM cms_enquiry WHERE cms_enquiry.EnquiryId = v_id;
    END IF;
    IF EOprn IN ('I', 'U') THEN
        CALL xml_insert(EnquiryMaster, '/NewEnquiry', 'cms_enquiry', NULL, NULL);
        IF v_id = 0 THEN SET v_id = LAST_INSERT_ID(); END IF;
        UPDATE cms_enquiry SET cms_enquiry.Decider = Decider WHERE cms_enquiry.EnquiryId = v_id;
        CALL xml_insert(NewClientxml, '/newClientEntity', 'cms_enquiry_client', 'EnquiryId', v_id);
        CALL xml_insert(newDestination, '/ArrayOfDestinationEntity/DestinationEntity', 'cms_enquiry_destination', 'EnquiryId', v_id);
        CALL xml_insert(PersonDetails, '/Customer', 'cms_enquiry_person', 'EnquiryId', v_id);
        CALL xml_insert(EnquiryProduct, '/ArrayOfProduct/Product', 'cms_enquiry_product', 'EnquiryId', v_id);
    END IF;
END //

-- One enquiry (all for id 0): master, products, client, destinations, person details.
CREATE PROCEDURE proc_CMS_BindSingleEnquiry(IN EnquiryId LONGTEXT)
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(EnquiryId, '/NewEnquiry/EnquiryId'), 0);
    SELECT e.* FROM cms_enquiry e WHERE v_id = 0 OR e.EnquiryId = v_id ORDER BY e.EnquiryId;
    SELECT p.* FROM cms_enquiry_product p WHERE v_id = 0 OR p.EnquiryId = v_id ORDER BY p.intEnquiryProductId;
    SELECT c.* FROM cms_enquiry_client c WHERE v_id = 0 OR c.EnquiryId = v_id ORDER BY c.intClientId;
    SELECT d.* FROM cms_enquiry_destination d WHERE v_id = 0 OR d.EnquiryId = v_id ORDER BY d.intDestinationId;
    SELECT s.* FROM cms_enquiry_person s WHERE v_id = 0 OR s.EnquiryId = v_id ORDER BY s.intPersonId;
END //

-- Customer details of the warranties/AMCs of a customer ledger and/or an AMC.
CREATE PROCEDURE BindCustomerDetails(IN intLedgerId INT, IN intAMCId INT)
BEGIN
    SELECT a.AMCId, a.CustomerId, a.CompanyName, a.ContactPerson, a.Mobile1, a.Email, a.Address, a.Location
      FROM cms_amc a
     WHERE (IFNULL(intLedgerId, 0) = 0 OR a.CustomerId = intLedgerId)
       AND (IFNULL(intAMCId, 0) = 0 OR a.AMCId = intAMCId)
     ORDER BY a.AMCId;
END //

-- ---------------------------------------------------------------- AMC quotations (CMS DLQuotation)
-- Answers with the quotation id as a scalar.
CREATE PROCEDURE sp_CMS_QtnOperations(IN xmlQtnMst LONGTEXT, IN xmlQtnProduct LONGTEXT, IN QtnOprn VARCHAR(5))
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(xmlQtnMst, '/AMCQuotationMaster/intQuotationId'), 0);
    IF QtnOprn IN ('U', 'D') THEN
        DELETE FROM cms_qtn_product WHERE cms_qtn_product.intQuotationId = v_id;
        DELETE FROM cms_qtn WHERE cms_qtn.intQuotationId = v_id;
    END IF;
    IF QtnOprn IN ('I', 'U') THEN
        CALL xml_insert(xmlQtnMst, '/AMCQuotationMaster', 'cms_qtn', NULL, NULL);
        IF v_id = 0 THEN SET v_id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(xmlQtnProduct, '/ArrayOfAMCQuotationProductMaster/AMCQuotationProductMaster',
                        'cms_qtn_product', 'intQuotationId', v_id);
    END IF;
    SELECT v_id;
END //

-- The product lines of the quotations made for an enquiry (all for id 0).
CREATE PROCEDURE sp_CMS_GetProductDetailsViaEnquiryId(IN intEnquiryId INT)
BEGIN
    SELECT q.intEnquiryId, q.vcrQuotationCode, p.*
      FROM cms_qtn_product p JOIN cms_qtn q ON q.intQuotationId = p.intQuotationId
     WHERE IFNULL(intEnquiryId, 0) = 0 OR q.intEnquiryId = intEnquiryId
     ORDER BY p.intQuotationProductId;
END //

CREATE PROCEDURE proc_GetQuotationForEdit(IN QuotationId INT)
BEGIN
    SELECT q.* FROM cms_qtn q WHERE q.intQuotationId = QuotationId;
    SELECT p.* FROM cms_qtn_product p WHERE p.intQuotationId = QuotationId ORDER BY p.intQuotationProductId;
END //

-- Finalized AMC quotations, by customer ledger and quotation code.
CREATE PROCEDURE Proc_CMS_GetFinalizeAMCQuotation(IN Search LONGTEXT)
BEGIN
    DECLARE v_ledger INT DEFAULT IFNULL(xml_scalar(Search, '/AMCFinalizeQuotaionSearch/intCustLedgerId'), 0);
    DECLARE v_code VARCHAR(50) DEFAULT IFNULL(xml_value(Search, '/AMCFinalizeQuotaionSearch/vcrQuotationCode'), '');
    SELECT q.intQuotationId, q.vcrQuotationCode, q.dtQuotationDate, q.intCustLedgerId,
           q.vcrVendorName, q.vcrCompanyName, q.bitFinalizeForAMC
      FROM cms_qtn q
     WHERE q.bitFinalizeForAMC = 1
       AND (v_ledger = 0 OR q.intCustLedgerId = v_ledger)
       AND (v_code = '' OR q.vcrQuotationCode = v_code)
     ORDER BY q.intQuotationId;
END //

-- Quotations to bind for an AMC invoice (all for QuotationID 0), then their product lines.
CREATE PROCEDURE Proc_CMS_BindQuotationForAMCInvoice(IN binding LONGTEXT)
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(binding, '/AMCParameterForBindQuotatnForInvoice/QuotationID'), 0);
    SELECT q.intQuotationId AS intQuotationID, q.vcrQuotationCode, q.intEnquiryId AS intEnquiryID,
           q.dtQuotationDate, q.intCustLedgerId AS intCustLedgerID, q.vcrVendorName
      FROM cms_qtn q WHERE v_id = 0 OR q.intQuotationId = v_id ORDER BY q.intQuotationId;
    SELECT p.* FROM cms_qtn_product p WHERE v_id = 0 OR p.intQuotationId = v_id ORDER BY p.intQuotationProductId;
END //

-- ---------------------------------------------------------------- service records (DL_AllotedServiceSearch)
-- Service records of a service person (all for SM_Id 0).
CREATE PROCEDURE Proc_Get_Services_For_ServPerson(IN search LONGTEXT)
BEGIN
    DECLARE v_sm INT DEFAULT IFNULL(xml_scalar(search, '/Ent_Alloted_ServiceSearch/SM_Id'), 0);
    SELECT s.intServRec_ID, s.vcrServiceID, s.intReason, s.value, s.intCallStatus, s.dtDate,
           s.intLedgerID, s.vcrLedgerName, s.dtFollowUpDate, s.vcrAllotedComments
      FROM cms_service s
     WHERE v_sm = 0 OR EXISTS (SELECT 1 FROM cms_service_person p
                               WHERE p.intServRec_ID = s.intServRec_ID AND p.SM_Id = v_sm)
     ORDER BY s.intServRec_ID;
END //

-- One service record: record, products, customer feedback, service person, outward products.
CREATE PROCEDURE Proc_Get_Services_For_Binding(IN binding LONGTEXT)
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(binding, '/Ent_GetParameterForService/intServRec_ID'), 0);
    SELECT s.* FROM cms_service s WHERE s.intServRec_ID = v_id;
    SELECT p.* FROM cms_service_product p WHERE p.intServRec_ID = v_id ORDER BY p.intServiceProductId;
    SELECT f.* FROM cms_service_feedback f WHERE f.intServRec_ID = v_id ORDER BY f.intFeedbackId;
    SELECT m.* FROM cms_service_person m WHERE m.intServRec_ID = v_id ORDER BY m.intServicePersonId;
    SELECT o.* FROM cms_service_outward o WHERE o.intServRec_ID = v_id ORDER BY o.intOutwardProductId;
END //

-- Inserts a record whose id is 0 or unknown, else updates it (keeping the comments and
-- follow-up date); answers with the id, then a Result row ('Inserted' or 'Updated').
CREATE PROCEDURE Proc_InsertUpdateServiceRecords(IN ServiceRec LONGTEXT, IN ServiceRecProduct LONGTEXT,
    IN ServiceCustFeed LONGTEXT, IN ServicePerson LONGTEXT, IN ServiceOutwardProduct LONGTEXT,
    IN TaskOprns VARCHAR(5))
BEGIN
    DECLARE r VARCHAR(50) DEFAULT '/Ent_InsertUpdateForService/';
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(ServiceRec, CONCAT(r, 'intServRec_ID')), 0);
    DECLARE v_result VARCHAR(20) DEFAULT 'Inserted';
    IF EXISTS (SELECT 1 FROM cms_service s WHERE s.intServRec_ID = v_id) THEN
        SET v_result = 'Updated';
        UPDATE cms_service s
           SET s.vcrServiceID = xml_value(ServiceRec, CONCAT(r, 'vcrServiceID')),
               s.intReason = xml_scalar(ServiceRec, CONCAT(r, 'intReason')),
               s.value = xml_value(ServiceRec, CONCAT(r, 'value')),
               s.intCallStatus = xml_scalar(ServiceRec, CONCAT(r, 'intCallStatus')),
               s.dtDate = xml_scalar(ServiceRec, CONCAT(r, 'dtDate')),
               s.intLedgerID = xml_scalar(ServiceRec, CONCAT(r, 'intLedgerID')),
               s.vcrLedgerName = xml_value(ServiceRec, CONCAT(r, 'vcrLedgerName'))
         WHERE s.intServRec_ID = v_id;
        DELETE FROM cms_service_product WHERE cms_service_product.intServRec_ID = v_id;
        DELETE FROM cms_service_feedback WHERE cms_service_feedback.intServRec_ID = v_id;
        DELETE FROM cms_service_person WHERE cms_service_person.intServRec_ID = v_id;
        DELETE FROM cms_service_outward WHERE cms_service_outward.intServRec_ID = v_id;
    ELSE
        CALL xml_insert(ServiceRec, '/Ent_InsertUpdateForService', 'cms_service', NULL, NULL);
        IF v_id = 0 THEN SET v_id = LAST_INSERT_ID(); END IF;
    END IF;
    CALL xml_insert(ServiceRecProduct, '/ArrayOfEnt_IU_ForServiceProduct/Ent_IU_ForServiceProduct',
                    'cms_service_product', 'intServRec_ID', v_id);
    CALL xml_insert(ServiceCustFeed, '/Ent_IU_ForServiceCustFeedback', 'cms_service_feedback', 'intServRec_ID', v_id);
    CALL xml_insert(ServicePerson, '/Ent_IU_ForServicePerson', 'cms_service_person', 'intServRec_ID', v_id);
    CALL xml_insert(ServiceOutwardProduct, '/ArrayOfEnt_IU_ForServiceOutwardProduct/Ent_IU_ForServiceOutwardProduct',
                    'cms_service_outward', 'intServRec_ID', v_id);
    SELECT v_id AS intServRec_ID;
    SELECT v_result AS Result;
END //

-- ---------------------------------------------------------------- complaints (DLCompaint)
CREATE PROCEDURE proc_CMS_CreateComplaint(IN ComplaintXML LONGTEXT, IN operation VARCHAR(5))
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(ComplaintXML, '/ComplaintDetails/intComplaintId'), 0);
    IF operation IN ('U', 'D') THEN
        DELETE FROM cms_complaint WHERE cms_complaint.intComplaintId = v_id;
    END IF;
    IF operation IN ('I', 'U') THEN
        CALL xml_insert(ComplaintXML, '/ComplaintDetails', 'cms_complaint', NULL, NULL);
    END IF;
END //

CREATE PROCEDURE proc_CMS_BindSingleComplaint(IN intCompId INT)
BEGIN
    SELECT c.* FROM cms_complaint c WHERE c.intComplaintId = intCompId;
END //

-- Complaints made on a stored warranty/AMC, with its details.
CREATE PROCEDURE crm_proc_GetAMC_Complaint_Details()
BEGIN
    SELECT c.intComplaintId, a.*
      FROM cms_complaint c JOIN cms_amc a ON a.AMCId = c.AMCId
     ORDER BY c.intComplaintId;
END //

-- ---------------------------------------------------------------- warranties/AMCs (SearchCompalint, dlAmcUA)
-- Warranties/AMCs for the complaint screen, by AMC code and customer.
CREATE PROCEDURE proc_CMS_Compalint_SEARCH(IN Searchprmts LONGTEXT)
BEGIN
    DECLARE v_code VARCHAR(50) DEFAULT IFNULL(xml_value(Searchprmts, '/CompalintSearch/AMCCode'), '');
    DECLARE v_customer INT DEFAULT IFNULL(xml_scalar(Searchprmts, '/CompalintSearch/CustomerId'), 0);
    SELECT a.* FROM cms_amc a
     WHERE (v_code = '' OR a.AMCCode = v_code) AND (v_customer = 0 OR a.CustomerId = v_customer)
     ORDER BY a.AMCId;
END //

CREATE PROCEDURE proc_getWarrantyAMCdetails(IN AMCId INT)
BEGIN
    SELECT a.* FROM cms_amc a WHERE a.AMCId = AMCId;
END //

CREATE PROCEDURE proc_getWarrantyInvoicedetails(IN InvoiceId INT)
BEGIN
    SELECT a.* FROM cms_amc a WHERE a.InvoiceId = InvoiceId ORDER BY a.AMCId;
END //

-- AMCs of a company, accounting year, location and project that have not expired yet, the
-- soonest to expire first.
CREATE PROCEDURE proc_getExpiringAmcDetails(IN intCompany_Id INT, IN intCompany_Accounting_Year_ID INT,
    IN intLocation_ID INT, IN intProjectID INT)
BEGIN
    SELECT a.* FROM cms_amc a
     WHERE a.intCompany_Id = intCompany_Id AND a.intCompany_Accounting_Year_ID = intCompany_Accounting_Year_ID
       AND a.intLocation_ID = intLocation_ID AND a.intProjectID = intProjectID
       AND a.dtAMCEndDate >= CURDATE()
     ORDER BY a.dtAMCEndDate, a.AMCId;
END //

-- ---------------------------------------------------------------- AMC invoices (DLAMCInvoice)
CREATE PROCEDURE Proc_InsUpdate_AMCInvoice(IN MainTable LONGTEXT, IN ProdTable LONGTEXT,
    IN AmtTable LONGTEXT, IN operation VARCHAR(5))
BEGIN
    DECLARE v_id INT DEFAULT IFNULL(xml_scalar(MainTable, '/Enty_AMC_Invoice/InvoiceId'), 0);
    IF operation IN ('U', 'D') THEN
        DELETE FROM cms_amc_invoice_product WHERE cms_amc_invoice_product.InvoiceId = v_id;
        DELETE FROM cms_amc_invoice_account WHERE cms_amc_invoice_account.InvoiceId = v_id;
        DELETE FROM cms_amc_invoice WHERE cms_amc_invoice.InvoiceId = v_id;
    END IF;
    IF operation IN ('I', 'U') THEN
        CALL xml_insert(MainTable, '/Enty_AMC_Invoice', 'cms_amc_invoice', NULL, NULL);
        IF v_id = 0 THEN SET v_id = LAST_INSERT_ID(); END IF;
        CALL xml_insert(ProdTable, '/ArrayOfEnty_AMC_Invoice_Product/Enty_AMC_Invoice_Product',
                        'cms_amc_invoice_product', 'InvoiceId', v_id);
        CALL xml_insert(AmtTable, '/ArrayOfEnty_AMC_Invoice_Account/Enty_AMC_Invoice_Account',
                        'cms_amc_invoice_account', 'InvoiceId', v_id);
    END IF;
END //

-- ---------------------------------------------------------------- allotments and warranties (dlSM_DC)
CREATE PROCEDURE proc_InsertIntoService(IN SM_For_DC LONGTEXT, IN SM_To_DC LONGTEXT, IN TaskOprns VARCHAR(5))
BEGIN
    IF TaskOprns = 'I' THEN
        CALL xml_insert(SM_To_DC, '/ArrayOfAllotedSMToDC/AllotedSMToDC', 'cms_sm_dc', 'intDCId',
                        xml_scalar(SM_For_DC, '/UnAllotSMForDC/intDCId'));
    END IF;
END //

CREATE PROCEDURE proc_InsertIntoService_New(IN SM_For_DC LONGTEXT, IN SM_To_DC LONGTEXT, IN TaskOprns VARCHAR(5))
BEGIN
    IF TaskOprns = 'I' THEN
        CALL xml_insert(SM_To_DC, '/ArrayOfAllotedSMToDC/AllotedSMToDC', 'cms_sm_dc', 'intDCId',
                        xml_scalar(SM_For_DC, '/UnAllotSMForDC/intDCId'));
    END IF;
END //

CREATE PROCEDURE cms_updateDCStatus(IN SM_To_DC LONGTEXT, IN TaskOprns VARCHAR(5))
BEGIN
    IF TaskOprns = 'U' THEN
        UPDATE cms_sm_dc d SET d.vcrDCStatus = xml_value(SM_To_DC, '/AllotedSMToDC/vcrDCStatus')
         WHERE d.intAllotId = xml_scalar(SM_To_DC, '/AllotedSMToDC/intAllotId');
    END IF;
END //

CREATE PROCEDURE cms_InsertIntoWarranty(IN Warranty LONGTEXT, IN TaskOprns VARCHAR(5))
BEGIN
    IF TaskOprns = 'I' THEN
        CALL xml_insert(Warranty, '/CreateWarranty', 'cms_amc', NULL, NULL);
    END IF;
END //

CREATE PROCEDURE proc_UpdateSMDetail_AfterAllot(IN serID INT, IN AllotedComments VARCHAR(500), IN FollowupDate DATETIME)
BEGIN
    UPDATE cms_service s SET s.vcrAllotedComments = AllotedComments, s.dtFollowUpDate = FollowupDate
     WHERE s.intServRec_ID = serID;
END //

CREATE PROCEDURE cms_ViewDCAssigned(IN SM_ID LONGTEXT)
BEGIN
    SELECT d.* FROM cms_sm_dc d
     WHERE d.SM_Id = xml_scalar(SM_ID, '/AllotedSMToDC/SM_Id') ORDER BY d.intAllotId;
END //

DELIMITER ;
