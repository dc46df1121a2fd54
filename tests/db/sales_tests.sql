-- VAT rates that the quotation tests read.
INSERT INTO crm_vat (intItemMasterId, intBrandId, intSizeId, vcrVatType, numVatAmount) VALUES
    (1, 1, 1, 'VAT', 12.50), (1, 1, 2, 'CST', 2.00), (2, 1, 1, 'VAT', 5.00);
