-- The site's database, loaded by start.sh as MariaDB's root; safe to load again, keeps the rows.
CREATE DATABASE IF NOT EXISTS helperstest;
CREATE USER IF NOT EXISTS 'helperstest'@'localhost' IDENTIFIED BY 'helperstest';
GRANT ALL ON helperstest.* TO 'helperstest'@'localhost';
USE helperstest;

CREATE TABLE IF NOT EXISTS Customers (
    Code VARCHAR(10) NOT NULL PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    CreditLimit INT NOT NULL DEFAULT 0,
    OutstandingAmount INT NOT NULL DEFAULT 0
);

CREATE OR REPLACE PROCEDURE GetCustomerList()
    SELECT * FROM Customers ORDER BY Code;

CREATE OR REPLACE PROCEDURE GetCustomerData(IN customerCode VARCHAR(10))
    SELECT * FROM Customers WHERE Code = customerCode;

CREATE OR REPLACE PROCEDURE InsertCustomer(IN customerCode VARCHAR(10), IN customerName VARCHAR(100))
    INSERT INTO Customers (Code, Name) VALUES (customerCode, customerName);
