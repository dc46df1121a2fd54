-- The Customers table behind BaseDataAccess.SaveCustomersViaUpdateDataSet.
CREATE TABLE Customers (
    CustomerID VARCHAR(10) NOT NULL PRIMARY KEY,
    CompanyName VARCHAR(100) NOT NULL,
    City VARCHAR(50),
    Country VARCHAR(50)
);

DELIMITER //
CREATE PROCEDURE prInsertCustomer(IN customerID VARCHAR(10), IN companyName VARCHAR(100), IN city VARCHAR(50), IN country VARCHAR(50))
BEGIN
    INSERT INTO Customers (CustomerID, CompanyName, City, Country) VALUES (customerID, companyName, city, country);
END //

CREATE PROCEDURE prUpdateCustomer(IN customerID VARCHAR(10), IN companyName VARCHAR(100), IN city VARCHAR(50), IN country VARCHAR(50))
BEGIN
    UPDATE Customers SET CompanyName = companyName, City = city, Country = country WHERE Customers.CustomerID = customerID;
END //

CREATE PROCEDURE prDeleteCustomer(IN customerID VARCHAR(10))
BEGIN
    DELETE FROM Customers WHERE Customers.CustomerID = customerID;
END //
DELIMITER ;
