CREATE DATABASE IF NOT EXISTS holter;
CREATE USER IF NOT EXISTS 'holter'@'localhost';
GRANT ALL PRIVILEGES ON holter.* TO 'holter'@'localhost';

USE holter;

CREATE TABLE IF NOT EXISTS patient
(
    Id INT AUTO_INCREMENT PRIMARY KEY,
    FirstName VARCHAR(256),
    LastName VARCHAR(256),
    BirthDate DATE,
    Adress VARCHAR(256),
    Phone VARCHAR(20)
);

CREATE TABLE IF NOT EXISTS holter
(
    Id INT AUTO_INCREMENT PRIMARY KEY,
    PatientId INT,
    OutDate DATE,
    OutTime TIME,
    PlayDate DATE,
    Indication VARCHAR(256),
    Treatment VARCHAR(256),
    Doctor VARCHAR(256),
    Comment VARCHAR(1500),
    Conclusion VARCHAR(1500),
    Payment BOOLEAN,
    Validated BOOLEAN,
    Duration INT,
    ReturnDate DATE,
    ExamNumber INT,
    Internal BOOLEAN
);
