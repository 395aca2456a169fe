-- The tables as they stood before the InitialDatabase migration, with the reference rows that
-- the program looks up. Run on an empty database, then apply the migrations, then reference.sql.

CREATE TABLE `CodeTransfert` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Description` varchar(50)
);

CREATE TABLE `TypeEssieu` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `Description` varchar(50)
);

CREATE TABLE `Essieu` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY
);

CREATE TABLE `Vehicule` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `CodeVehicule` varchar(6) NOT NULL,
  `Vin` varchar(18),
  `CodeModel` varchar(18),
  `CodeChassis` varchar(11),
  `OptionTPMS` bool NOT NULL,
  `PaysClient` varchar(3),
  `NbPneu` smallint NOT NULL,
  `NbRemplacement` smallint NOT NULL,
  `CodeClient` varchar(10) NOT NULL,
  `CodePression` varchar(18) NOT NULL,
  `CodeProductionOrder` varchar(12) NOT NULL,
  `CodeCommandOrder` varchar(10) NOT NULL,
  `UpdatedBy` varchar(50) NOT NULL,
  `UpdatedDate` datetime NOT NULL
);

CREATE TABLE `Pneu` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `NbPneu` smallint NOT NULL,
  `NbRemplacement` smallint NOT NULL,
  `Sequence` smallint NOT NULL,
  `Description` varchar(50),
  `Image` varchar(150),
  `IdCodeEssieu` varchar(10) NOT NULL,
  `IdCodeTypeEssieu` varchar(10) NOT NULL,
  `CodeTransfertId` int NOT NULL,
  INDEX `IX_CodeTransfertId` (`CodeTransfertId`),
  CONSTRAINT `FK_dbo.Pneu_dbo.CodeTransfert_CodeTransfertId` FOREIGN KEY (`CodeTransfertId`) REFERENCES `CodeTransfert` (`Id`) ON DELETE CASCADE
);

CREATE TABLE `Pression` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `VehiculeId` int NOT NULL,
  `TypeEssieuId` int NOT NULL,
  `IdCodeEssieu` varchar(10) NOT NULL,
  `PressionPsi` int NOT NULL,
  `UpdatedBy` varchar(50) NOT NULL,
  `UpdatedDateTime` datetime NOT NULL,
  INDEX `IX_VehiculeId` (`VehiculeId`),
  INDEX `IX_TypeEssieuId` (`TypeEssieuId`),
  CONSTRAINT `FK_dbo.Pression_dbo.Vehicule_VehiculeId` FOREIGN KEY (`VehiculeId`) REFERENCES `Vehicule` (`Id`) ON DELETE CASCADE,
  CONSTRAINT `FK_dbo.Pression_dbo.TypeEssieu_TypeEssieuId` FOREIGN KEY (`TypeEssieuId`) REFERENCES `TypeEssieu` (`Id`) ON DELETE CASCADE
);

CREATE TABLE `DTProperty` (
  `Id` int NOT NULL,
  `Property` varchar(64) NOT NULL,
  `ObjectId` int,
  `Value` varchar(255),
  `Uvalue` varchar(255),
  `Lvalue` longblob,
  `Version` int NOT NULL,
  PRIMARY KEY (`Id`, `Property`)
);

CREATE TABLE `TransferHistory` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `VehiculeId` int NOT NULL,
  `TransferDateTime` datetime NOT NULL,
  `CodeTransferId` int NOT NULL,
  `CodeTransfert_Id` int,
  `Valeur` varchar(200) NOT NULL,
  INDEX `IX_VehiculeId` (`VehiculeId`),
  INDEX `IX_CodeTransfert_Id` (`CodeTransfert_Id`),
  CONSTRAINT `FK_dbo.TransferHistory_dbo.Vehicule_VehiculeId` FOREIGN KEY (`VehiculeId`) REFERENCES `Vehicule` (`Id`) ON DELETE CASCADE,
  CONSTRAINT `FK_dbo.TransferHistory_dbo.CodeTransfert_CodeTransfert_Id` FOREIGN KEY (`CodeTransfert_Id`) REFERENCES `CodeTransfert` (`Id`)
);

CREATE TABLE `Valve` (
  `Id` int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `IdVehicule` int NOT NULL,
  `Vehicule_Id` int,
  `PneuId` int NOT NULL,
  `NoSerie` varchar(10),
  `UpdatedBy` varchar(50) NOT NULL,
  `UpdatedDate` datetime NOT NULL,
  INDEX `IX_Vehicule_Id` (`Vehicule_Id`),
  INDEX `IX_PneuId` (`PneuId`),
  CONSTRAINT `FK_dbo.Valve_dbo.Vehicule_Vehicule_Id` FOREIGN KEY (`Vehicule_Id`) REFERENCES `Vehicule` (`Id`),
  CONSTRAINT `FK_dbo.Valve_dbo.Pneu_PneuId` FOREIGN KEY (`PneuId`) REFERENCES `Pneu` (`Id`) ON DELETE CASCADE
);

-- The codes that transfer history rows are written under.
INSERT INTO `CodeTransfert` (`Id`, `Description`) VALUES (1, 'VIN'), (2, 'SENSORS'), (3, 'PRESSURES');

INSERT INTO `TypeEssieu` (`Id`, `Description`) VALUES (1, 'Type 1'), (2, 'Type 2'), (3, 'Type 3');

-- One tyre per position, for 6 and 8 tyres, with and without a spare: axle 1 (front) takes
-- sequences 80 and 10, axle 2 (drive) 60, 70, 20 and 30, axle 3 (tag) 50 and 40, and the spare
-- (axle 4) 90.
INSERT INTO `Pneu` (`NbPneu`, `NbRemplacement`, `Sequence`, `Description`, `IdCodeEssieu`, `IdCodeTypeEssieu`, `CodeTransfertId`)
SELECT n.NbPneu, r.NbRemplacement, s.Sequence, CONCAT('Position ', s.Sequence), s.IdCodeEssieu, s.IdCodeEssieu, 2
FROM (SELECT 6 AS NbPneu UNION SELECT 8) n
CROSS JOIN (SELECT 0 AS NbRemplacement UNION SELECT 1) r
CROSS JOIN (SELECT '1' AS IdCodeEssieu, 80 AS Sequence UNION SELECT '1', 10 UNION SELECT '2', 60 UNION SELECT '2', 70
            UNION SELECT '2', 20 UNION SELECT '2', 30 UNION SELECT '3', 50 UNION SELECT '3', 40 UNION SELECT '4', 90) s
WHERE s.IdCodeEssieu <> '4' OR r.NbRemplacement = 1;
