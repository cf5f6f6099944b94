-- 由 db/SchemaGen 按实体类生成（表名为类名、列名为属性名、ID 为自增主键），勿手改
USE alnedor;
CREATE TABLE IF NOT EXISTS `AFApparatusRepair` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `SequenceNo` int NOT NULL DEFAULT 0,
  `AuthorizeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Description` mediumtext NULL,
  `LsImportanceType` int NOT NULL DEFAULT 0,
  `RepairTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Title` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AFAttendanceRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AttendanceMonth` int NOT NULL DEFAULT 0,
  `EmployeeId` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SequenceNo` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AFClinicalWasteRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HandDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LocationId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RecordDay` int NOT NULL DEFAULT 0,
  `RecordMonth` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AFDailyExpenses` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `SequenceNo` int NOT NULL DEFAULT 0,
  `Amount` double NOT NULL DEFAULT 0,
  `ExpensesTypeId` int NOT NULL DEFAULT 0,
  `HappenTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ItemName` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AFDisinfectRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `SequenceNo` int NOT NULL DEFAULT 0,
  `DisinfectContent` mediumtext NULL,
  `DisinfectMethodId` int NOT NULL DEFAULT 0,
  `DisinfectTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DisinfectTypeId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AFEmployeeWage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `EmployeeId` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SequenceNo` int NOT NULL DEFAULT 0,
  `WageAmount` double NOT NULL DEFAULT 0,
  `WageDetailId` int NOT NULL DEFAULT 0,
  `WageMonth` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AccountInfo` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Balance` double NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LastDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `PatYibaoType` int NOT NULL DEFAULT 0,
  `PayBalance` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AdEmr` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Abdominal` mediumtext NULL,
  `Abortion` mediumtext NULL,
  `AllErgy` mediumtext NULL,
  `Asthma` tinyint(1) NOT NULL DEFAULT 0,
  `BiocheMicalpregnancy` mediumtext NULL,
  `BMI` mediumtext NULL,
  `Cardiopathy` tinyint(1) NOT NULL DEFAULT 0,
  `Cervical` mediumtext NULL,
  `CesareanSection` mediumtext NULL,
  `ChickenPox` tinyint(1) NOT NULL DEFAULT 0,
  `Complaint` mediumtext NULL,
  `ContraceptionWay` mediumtext NULL,
  `CurettAge` int NOT NULL DEFAULT 0,
  `Diabetes` tinyint(1) NOT NULL DEFAULT 0,
  `Diagnosis` mediumtext NULL,
  `DietitianAdvise` mediumtext NULL,
  `DietitianDiagnosis` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `EcTopicPregnancy` mediumtext NULL,
  `FamilyHistoryOther` mediumtext NULL,
  `G` mediumtext NULL,
  `HPV` tinyint(1) NOT NULL DEFAULT 0,
  `Hypertension` tinyint(1) NOT NULL DEFAULT 0,
  `ImmunizationHistory` mediumtext NULL,
  `InDuced` mediumtext NULL,
  `InfectionHistory` mediumtext NULL,
  `IntervalTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `IsChildBirthCp` tinyint(1) NOT NULL DEFAULT 0,
  `IsContraception` tinyint(1) NOT NULL DEFAULT 0,
  `IsDysmenorrhea` tinyint(1) NOT NULL DEFAULT 0,
  `IsDyspareunia` tinyint(1) NOT NULL DEFAULT 0,
  `IsSeparation` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MarriageStatus` tinyint(1) NOT NULL DEFAULT 0,
  `MedicalHistory` mediumtext NULL,
  `Menarche` mediumtext NULL,
  `Miscarriage` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `NaturalBirth` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OtherHistory` mediumtext NULL,
  `P` mediumtext NULL,
  `PatID` int NOT NULL DEFAULT 0,
  `Pet` mediumtext NULL,
  `PhysicalCheck` mediumtext NULL,
  `PresentHistory` mediumtext NULL,
  `PsyDocAdvise` mediumtext NULL,
  `PsyDocDiagnosis` mediumtext NULL,
  `RowStatus` int NOT NULL DEFAULT 0,
  `Rubella` tinyint(1) NOT NULL DEFAULT 0,
  `SexUalFrequency` mediumtext NULL,
  `Smoke` mediumtext NULL,
  `SportDocAdvise` mediumtext NULL,
  `SportDocDiagnosis` mediumtext NULL,
  `SurgeryHistory` mediumtext NULL,
  `TBP` mediumtext NULL,
  `TCMDocAdvise` mediumtext NULL,
  `TCMDocDiagnosis` mediumtext NULL,
  `TheFlu` tinyint(1) NOT NULL DEFAULT 0,
  `ThromboticDiseases` tinyint(1) NOT NULL DEFAULT 0,
  `ThroughDay` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ThyroidDisease` tinyint(1) NOT NULL DEFAULT 0,
  `TP` mediumtext NULL,
  `TR` mediumtext NULL,
  `Treatment` mediumtext NULL,
  `TT` mediumtext NULL,
  `UsDrugCase` mediumtext NULL,
  `Uterus` mediumtext NULL,
  `Waist` mediumtext NULL,
  `WHR` mediumtext NULL,
  `Wine` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `AdEmrVisits` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HosId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `Assessment` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BSItemBASIC` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BSItemTally` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BSWageDetailType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsDeduct` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BasInjectItemPlan` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsInject` tinyint(1) NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsAppealHistory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Message` mediumtext NULL,
  `SendTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SpecialistId` int NOT NULL DEFAULT 0,
  `UserId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsArea` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `PostCode` mediumtext NULL,
  `RegionId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsAreaProvince` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsAreaRegion` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `ProvId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsBedRoom` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsCertificate` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsCheckTestList` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `GroupType` mediumtext NULL,
  `illname` mediumtext NULL,
  `ItemDesc` mediumtext NULL,
  `ItemId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsCommonName` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CommonName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsCompany` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CompType` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsConfig` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Type` mediumtext NULL,
  `Value` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsCountry` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDepartment` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationID` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDiagRoom` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDiagnose` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Diagnose` mediumtext NULL,
  `Examine` mediumtext NULL,
  `History` mediumtext NULL,
  `IsCommon` tinyint(1) NOT NULL DEFAULT 0,
  `Orderby` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDiagnoseDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CheckType` mediumtext NULL,
  `CommonName` mediumtext NULL,
  `CommonNameId` int NOT NULL DEFAULT 0,
  `DiagnoseId` int NOT NULL DEFAULT 0,
  `Relust` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDictionary` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `Code1` mediumtext NULL,
  `DictType` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDis` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `Name` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDiseaseHistory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDisinfectMethod` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDisinfectType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDocLevel` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDocRegType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DoctorId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LimitNum` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RegTypeId` int NOT NULL DEFAULT 0,
  `TimeSpanId` int NOT NULL DEFAULT 0,
  `WeekDay` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDoctor` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDrugForm` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsDrugInfo` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DosageId` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsEduLevel` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsExamGrpReg` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ExamGroup` mediumtext NULL,
  `hosId` int NOT NULL DEFAULT 0,
  `isUse` tinyint(1) NOT NULL DEFAULT 0,
  `ItemRequired` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsExecutiveorder` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Executiveid` int NOT NULL DEFAULT 0,
  `Executivetime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `IsExecutive` tinyint(1) NOT NULL DEFAULT 0,
  `Ourecipedtlid` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsExpensesType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsFamily` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AddressHome` mediumtext NULL,
  `Code` mediumtext NULL,
  `IconIndex` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OperID` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RowStatus` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsFileConfig` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `FilePath` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LinkType` int NOT NULL DEFAULT 0,
  `ServerPath` mediumtext NULL,
  `UserName` mediumtext NULL,
  `UserPassword` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsFixCharge` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsFrequency` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Days` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `Times` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsGfxe` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsGroup` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsGroupSub` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsHerbalPrescription` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsHospital` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Address` mediumtext NULL,
  `ClinicLat` mediumtext NULL,
  `ClinicLng` mediumtext NULL,
  `Email` mediumtext NULL,
  `LogoIcon` mediumtext NULL,
  `Name` mediumtext NULL,
  `Phone` mediumtext NULL,
  `ThresholdToRemindSurplusClinic` int NOT NULL DEFAULT 0,
  `UserId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsHospitalUnion` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdminId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsHouse` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IconIndex` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ISWZGL` tinyint(1) NOT NULL DEFAULT 0,
  `LocationID` int NOT NULL DEFAULT 0,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsIll` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Detail` mediumtext NULL,
  `Name` mediumtext NULL,
  `PatientGroup` mediumtext NULL,
  `Treatment` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsIllness` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsInformationTmp` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Content` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsDefault` tinyint(1) NOT NULL DEFAULT 0,
  `Type` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsInvInItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsInvMzItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BatchNo` int NOT NULL DEFAULT 0,
  `BsXdRpID` int NOT NULL DEFAULT 0,
  `ChargeRatio` mediumtext NULL,
  `ClassID` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `CommonName` mediumtext NULL,
  `CommonNameId` int NOT NULL DEFAULT 0,
  `CookType` mediumtext NULL,
  `Days` int NOT NULL DEFAULT 0,
  `DefaultTjItemCode` mediumtext NULL,
  `Dosage` int NOT NULL DEFAULT 0,
  `DrugEfficacy` mediumtext NULL,
  `DrugFormId` int NOT NULL DEFAULT 0,
  `DrugInfoId` int NOT NULL DEFAULT 0,
  `DrugInstruction` mediumtext NULL,
  `DrugTaboos` mediumtext NULL,
  `Duration` mediumtext NULL,
  `EngDesc` mediumtext NULL,
  `FeeMzId` int NOT NULL DEFAULT 0,
  `FrequencyId` int NOT NULL DEFAULT 0,
  `GroupMainId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsBP` tinyint(1) NOT NULL DEFAULT 0,
  `IsCheck` tinyint(1) NOT NULL DEFAULT 0,
  `IsDiscounts` tinyint(1) NOT NULL DEFAULT 0,
  `IsFirstRecommend` tinyint(1) NOT NULL DEFAULT 0,
  `IsOnlyForSys` tinyint(1) NOT NULL DEFAULT 0,
  `IsPrintName` tinyint(1) NOT NULL DEFAULT 0,
  `IsRpForbid` tinyint(1) NOT NULL DEFAULT 0,
  `IsXdRp` tinyint(1) NOT NULL DEFAULT 0,
  `ItemNumber` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LongDesc` mediumtext NULL,
  `LsGfType` int NOT NULL DEFAULT 0,
  `LsGroupType` int NOT NULL DEFAULT 0,
  `LsRpType` int NOT NULL DEFAULT 0,
  `ManuId` int NOT NULL DEFAULT 0,
  `MedicalCode` mediumtext NULL,
  `Memo` mediumtext NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `OtherCode` mediumtext NULL,
  `PriceDiag` double NOT NULL DEFAULT 0,
  `PriceOut` double NOT NULL DEFAULT 0,
  `PrintCode` int NOT NULL DEFAULT 0,
  `ProdCategoryCode` mediumtext NULL,
  `ProvinceCode` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `SamlingType` int NOT NULL DEFAULT 0,
  `Spec` mediumtext NULL,
  `StrokeCode` mediumtext NULL,
  `TAX` mediumtext NULL,
  `TermMonth` int NOT NULL DEFAULT 0,
  `TermYear` int NOT NULL DEFAULT 0,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `TjLocationName` mediumtext NULL,
  `Totality` double NOT NULL DEFAULT 0,
  `TpId` int NOT NULL DEFAULT 0,
  `UnitDiag` mediumtext NULL,
  `UnitDiagId` int NOT NULL DEFAULT 0,
  `UnitTakeId` int NOT NULL DEFAULT 0,
  `UnitTakeName` mediumtext NULL,
  `UsageId` int NOT NULL DEFAULT 0,
  `VIPPrice` double NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  `XdRpID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemAttach` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemDrug` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AheadAlert` mediumtext NULL,
  `ChemName` mediumtext NULL,
  `FormId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `NormalLineKc` mediumtext NULL,
  `RetailPriceKc` double NOT NULL DEFAULT 0,
  `StockPriceKc` double NOT NULL DEFAULT 0,
  `UnderlineKc` double NOT NULL DEFAULT 0,
  `UnitKc` mediumtext NULL,
  `UperlineKc` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemList` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IllName` mediumtext NULL,
  `IsSelect` tinyint(1) NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `PatientGroup` mediumtext NULL,
  `TypeCode` mediumtext NULL,
  `UnDrugName` mediumtext NULL,
  `WayCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemPacs` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemPatType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemUnit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemUsage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsItemYb` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `YbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLabSourceItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `SourceId` int NOT NULL DEFAULT 0,
  `Totality` double NOT NULL DEFAULT 0,
  `TubeTypeId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLabsource` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLimitGroup` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLinkUp` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` int NOT NULL DEFAULT 0,
  `LsOperType` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLocation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Address` mediumtext NULL,
  `AreaId` int NOT NULL DEFAULT 0,
  `BsHospitalUnionID` int NOT NULL DEFAULT 0,
  `BsSpecialistIDs` mediumtext NULL,
  `BsSpecialistNames` mediumtext NULL,
  `CashierReport` mediumtext NULL,
  `Certificate` longblob NULL,
  `Code` mediumtext NULL,
  `EMail` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsAudit` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelect` tinyint(1) NOT NULL DEFAULT 0,
  `License` longblob NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `Phone` mediumtext NULL,
  `ProvinceId` int NOT NULL DEFAULT 0,
  `RegionId` int NOT NULL DEFAULT 0,
  `UserId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLocationRoomWindow` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLock` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OuhosinfoId` int NOT NULL DEFAULT 0,
  `Version` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsManufacturer` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsMedDept` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Desc` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsMedicineRecommend` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BsManufacturerID` int NOT NULL DEFAULT 0,
  `IsMaintain` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelect` tinyint(1) NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `Spec` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsMessage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsMzFeety` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `InvItemId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsActiveNurseDoctor` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsNation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsObjective` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsConfirm` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `Type` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsPatDisease` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DhDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Dhid` int NOT NULL DEFAULT 0,
  `DhName` mediumtext NULL,
  `DhType` int NOT NULL DEFAULT 0,
  `Patid` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsPatType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `TallyTypeId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsPatient` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AddressHome` mediumtext NULL,
  `AdviserID` int NOT NULL DEFAULT 0,
  `Age` int NOT NULL DEFAULT 0,
  `AgeDay` int NOT NULL DEFAULT 0,
  `AgeMonth` int NOT NULL DEFAULT 0,
  `AgeString` mediumtext NULL,
  `AreaId` int NOT NULL DEFAULT 0,
  `BirthDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CardNo` mediumtext NULL,
  `CertificateId` int NOT NULL DEFAULT 0,
  `Comments` mediumtext NULL,
  `DeleteID` int NOT NULL DEFAULT 0,
  `DeleteTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DoctorId` int NOT NULL DEFAULT 0,
  `EndMenstruationTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `GivingIntegral` double NOT NULL DEFAULT 0,
  `HasVipDefault` int NOT NULL DEFAULT 0,
  `HideOperID` int NOT NULL DEFAULT 0,
  `HideOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `IconIndex` int NOT NULL DEFAULT 0,
  `IdCardNo` mediumtext NULL,
  `IDNO` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsBaby` tinyint(1) NOT NULL DEFAULT 0,
  `IsHide` tinyint(1) NOT NULL DEFAULT 0,
  `IsHideIllness` tinyint(1) NOT NULL DEFAULT 0,
  `IsResidents` tinyint(1) NOT NULL DEFAULT 0,
  `IsWebBinding` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsMarriage` int NOT NULL DEFAULT 0,
  `MedicareNo` mediumtext NULL,
  `Mobile` mediumtext NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `NationId` int NOT NULL DEFAULT 0,
  `OperID` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatientNo` mediumtext NULL,
  `PatientSource` mediumtext NULL,
  `PatTypeId` int NOT NULL DEFAULT 0,
  `PersonHistory` mediumtext NULL,
  `Phone` mediumtext NULL,
  `Photo` longblob NULL,
  `PostCodeWork` mediumtext NULL,
  `ProvinceId` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `RegionId` int NOT NULL DEFAULT 0,
  `Residence` mediumtext NULL,
  `Sex` mediumtext NULL,
  `Status` int NOT NULL DEFAULT 0,
  `Treatment` mediumtext NULL,
  `VipScore` double NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  `WebUserCode` mediumtext NULL,
  `XNo` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsPatientPhoto` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `PatientId` int NOT NULL DEFAULT 0,
  `Photo` longblob NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsPayWay` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsNotModified` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRecipeLimit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ItemId` int NOT NULL DEFAULT 0,
  `LimitContent` mediumtext NULL,
  `LimitName` mediumtext NULL,
  `LimitType` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRegPatAmount` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DiagnoFee` double NOT NULL DEFAULT 0,
  `OtherFee1` double NOT NULL DEFAULT 0,
  `OtherFee2` double NOT NULL DEFAULT 0,
  `PatTypeID` int NOT NULL DEFAULT 0,
  `RegFee` double NOT NULL DEFAULT 0,
  `RegTypeID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRegSpanSub` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `TimeSpanId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRegTimeSpan` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRegType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsReportTemplate` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `FileName` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `TemplateType` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRestoration` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRestorationPrice` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRoom` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsRoomWindow` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsScaleDiscount` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `ScaleType` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsSelectedLocItemLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ItemId` int NOT NULL DEFAULT 0,
  `LocationID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsSex` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsSpecialist` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Address` mediumtext NULL,
  `AreaId` int NOT NULL DEFAULT 0,
  `BirthDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Code` mediumtext NULL,
  `DepartmentId` int NOT NULL DEFAULT 0,
  `DocLevId` int NOT NULL DEFAULT 0,
  `Email` mediumtext NULL,
  `HireCertificate` longblob NULL,
  `HospitalId` int NOT NULL DEFAULT 0,
  `HospitalUnionId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelect` tinyint(1) NOT NULL DEFAULT 0,
  `ManPhoto` longblob NULL,
  `Name` mediumtext NULL,
  `OccupationCertificate` longblob NULL,
  `Phone` mediumtext NULL,
  `ProvinceId` int NOT NULL DEFAULT 0,
  `RegionId` int NOT NULL DEFAULT 0,
  `Sex` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsSymptom` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsChecked` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTallyGroup` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `F2` mediumtext NULL,
  `F3` mediumtext NULL,
  `F4` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTallyType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `TallyGroupId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjGroup` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `GroupCode` mediumtext NULL,
  `GroupItemCode` mediumtext NULL,
  `GroupItemGender` mediumtext NULL,
  `GroupItemName` mediumtext NULL,
  `ItemName` mediumtext NULL,
  `OverlayPrice` double NOT NULL DEFAULT 0,
  `Price` double NOT NULL DEFAULT 0,
  `sex` mediumtext NULL,
  `TitleItemCode` int NOT NULL DEFAULT 0,
  `TitleItemName` mediumtext NULL,
  `TjItemCode` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CKMachineID` int NOT NULL DEFAULT 0,
  `ClassId` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `Commentary` mediumtext NULL,
  `Comments` mediumtext NULL,
  `CommonProblem` mediumtext NULL,
  `DataType` int NOT NULL DEFAULT 0,
  `DefaultResult` mediumtext NULL,
  `EngDesc` mediumtext NULL,
  `GuideTips` mediumtext NULL,
  `HigherTips` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsAutoOver` tinyint(1) NOT NULL DEFAULT 0,
  `IsDiscounts` tinyint(1) NOT NULL DEFAULT 0,
  `IsGroup` tinyint(1) NOT NULL DEFAULT 0,
  `IsPrintName` tinyint(1) NOT NULL DEFAULT 0,
  `ItemInterface` mediumtext NULL,
  `ItemPrice` double NOT NULL DEFAULT 0,
  `ItemUnit` mediumtext NULL,
  `LISCode` mediumtext NULL,
  `LocationId` int NOT NULL DEFAULT 0,
  `LowerTips` mediumtext NULL,
  `MaxValue` mediumtext NULL,
  `MinValue` mediumtext NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `PrintTagType` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `ReferLowerLimit` mediumtext NULL,
  `ReferTopLimit` mediumtext NULL,
  `ReferType` mediumtext NULL,
  `SamlingType` int NOT NULL DEFAULT 0,
  `Sex` mediumtext NULL,
  `SourceId` int NOT NULL DEFAULT 0,
  `Spec` mediumtext NULL,
  `TestIllustration` mediumtext NULL,
  `TestMethod` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `TubeTypeId` int NOT NULL DEFAULT 0,
  `Unit` mediumtext NULL,
  `VeryLowLimit` mediumtext NULL,
  `VeryLowTips` mediumtext NULL,
  `VeryTopLimit` mediumtext NULL,
  `VeryTopTips` mediumtext NULL,
  `VIPPrice` double NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  `ZdyCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjItemClass` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjItemMaintenance` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjLocation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `GuideTips` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsAutoSummary` tinyint(1) NOT NULL DEFAULT 0,
  `IsTrueOrFalse` mediumtext NULL,
  `LocationType` int NOT NULL DEFAULT 0,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTjLocationItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OrderBy` int NOT NULL DEFAULT 0,
  `TjItemCode` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTreatMode` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsTubeType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUnit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUnitRatio` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DrugRatio` double NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LocationID` int NOT NULL DEFAULT 0,
  `UnitId1` int NOT NULL DEFAULT 0,
  `UnitId2` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUsage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsMzDrop` tinyint(1) NOT NULL DEFAULT 0,
  `IsMzReject` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUsageItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ItemId` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ParentId` int NOT NULL DEFAULT 0,
  `Totality` double NOT NULL DEFAULT 0,
  `UsageId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUser` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BirthDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `BoolOpenDoctor` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `DepartmentID` int NOT NULL DEFAULT 0,
  `DiagRoomId` int NOT NULL DEFAULT 0,
  `DocLevId` int NOT NULL DEFAULT 0,
  `DoctorLevel` int NOT NULL DEFAULT 0,
  `Introduce` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsAd` tinyint(1) NOT NULL DEFAULT 0,
  `IsCanCancel` tinyint(1) NOT NULL DEFAULT 0,
  `IsRecipe` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelect` tinyint(1) NOT NULL DEFAULT 0,
  `IsTjSummary` tinyint(1) NOT NULL DEFAULT 0,
  `IsUserInputCode` tinyint(1) NOT NULL DEFAULT 0,
  `IsUserInputName` tinyint(1) NOT NULL DEFAULT 0,
  `IsUserInputPY` tinyint(1) NOT NULL DEFAULT 0,
  `IsUserInputWB` tinyint(1) NOT NULL DEFAULT 0,
  `LevelId` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LocationIDs` mediumtext NULL,
  `LocationNames` mediumtext NULL,
  `LsStatus` int NOT NULL DEFAULT 0,
  `Mobile` mediumtext NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Password` mediumtext NULL,
  `Phone` mediumtext NULL,
  `PictureSource` longblob NULL,
  `RegTypeId` int NOT NULL DEFAULT 0,
  `RoleId` int NOT NULL DEFAULT 0,
  `Sex` mediumtext NULL,
  `Specialty` mediumtext NULL,
  `ThirdUserCode` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `VisitPlace` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUserHouse` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HouseId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUserLocation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IconIndex` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUserPhoto` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Introduce` mediumtext NULL,
  `PictureSource` longblob NULL,
  `Specialty` mediumtext NULL,
  `UserID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUserRole` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OperId` int NOT NULL DEFAULT 0,
  `RoleId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsUserRoom` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OperId` int NOT NULL DEFAULT 0,
  `RoomId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsVersion` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CurrentVersionNum` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsVipLevel` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Discount` decimal(18,4) NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsVIPPrice` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `VipTypeID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsWeChatMoney` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DoctorId` int NOT NULL DEFAULT 0,
  `Loctionid` int NOT NULL DEFAULT 0,
  `Money` double NOT NULL DEFAULT 0,
  `Opertime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsXdRp` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Amount` double NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `FeeMzId` int NOT NULL DEFAULT 0,
  `GenreCode` mediumtext NULL,
  `GroupMain` mediumtext NULL,
  `GroupSub` mediumtext NULL,
  `IconIndex` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsHide` tinyint(1) NOT NULL DEFAULT 0,
  `IsOnlyEmployed` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsOpenType` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `OpenType` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OrderBy` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `Sex` mediumtext NULL,
  `UserID` int NOT NULL DEFAULT 0,
  `VIPAmount` double NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsXdRpDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Dosage` double NOT NULL DEFAULT 0,
  `GroupNum` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RecipeId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `UnitTakeId` int NOT NULL DEFAULT 0,
  `XdRpId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsYBRoute` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationID` int NOT NULL DEFAULT 0,
  `YBInterfaceName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BsZyFeety` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `CKMachine` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `CKMachineSample` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ChildrenOral` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ChineseHerb` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CanCancel` tinyint(1) NOT NULL DEFAULT 0,
  `LstUspOuRecipeDtl` mediumtext NULL,
  `NowItemInstruction` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ChineseRecipeDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CookType` int NOT NULL DEFAULT 0,
  `Dosage` double NOT NULL DEFAULT 0,
  `ItemID` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `PriceDiag` double NOT NULL DEFAULT 0,
  `UnitDiagID` int NOT NULL DEFAULT 0,
  `UnitTakeId` int NOT NULL DEFAULT 0,
  `TmpRecipeEmrId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `CkItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `CollectPat` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Age` mediumtext NULL,
  `CardNo` mediumtext NULL,
  `DoctorID` int NOT NULL DEFAULT 0,
  `LastSeeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LastUpdateTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Mark` mediumtext NULL,
  `Name` mediumtext NULL,
  `Operation` mediumtext NULL,
  `PatID` int NOT NULL DEFAULT 0,
  `PatType` mediumtext NULL,
  `Sex` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `CustomClient` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CustomId` int NOT NULL DEFAULT 0,
  `DownLoadHostName` mediumtext NULL,
  `DownLoadIp` mediumtext NULL,
  `DownLoadTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LastVersionNum` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `Customer` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `CustomerGuid` mediumtext NULL,
  `DbVersionNum` int NOT NULL DEFAULT 0,
  `IisFilePath` mediumtext NULL,
  `IisServerLwIp` mediumtext NULL,
  `IisUrl` mediumtext NULL,
  `IsUpdate` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `VersionId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `DeviceMatch` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ScreenHeight` int NOT NULL DEFAULT 0,
  `ScreenWidth` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `DiagnosisTempate` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `Index` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `Opinion` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `DiseProcess` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DoctordvsId` int NOT NULL DEFAULT 0,
  `ItemType` int NOT NULL DEFAULT 0,
  `ProcessId` int NOT NULL DEFAULT 0,
  `ProcessName` mediumtext NULL,
  `RecipeId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `DiseProcessProject` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsPay` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `ItemType` int NOT NULL DEFAULT 0,
  `ProcessId` int NOT NULL DEFAULT 0,
  `ProjectCount` double NOT NULL DEFAULT 0,
  `TotalCost` double NOT NULL DEFAULT 0,
  `UnitPrice` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `DoctorTeam` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DoctorTeamIIS` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `EmrTemplate` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `FileName` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Number` int NOT NULL DEFAULT 0,
  `ParentId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `FollowPatient` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AppraiseType` int NOT NULL DEFAULT 0,
  `FeedBackContent` mediumtext NULL,
  `FollowContent` mediumtext NULL,
  `FollowStatus` int NOT NULL DEFAULT 0,
  `FollowTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `FollowType` int NOT NULL DEFAULT 0,
  `FollowWay` int NOT NULL DEFAULT 0,
  `IsAutoCreate` tinyint(1) NOT NULL DEFAULT 0,
  `IsDeleted` tinyint(1) NOT NULL DEFAULT 0,
  `IsFeedBack` tinyint(1) NOT NULL DEFAULT 0,
  `IsHideIllness` tinyint(1) NOT NULL DEFAULT 0,
  `IsWebBinding` tinyint(1) NOT NULL DEFAULT 0,
  `MzRegID` int NOT NULL DEFAULT 0,
  `OperID` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `PatientName` mediumtext NULL,
  `TimeQuantum` mediumtext NULL,
  `ToothCaseID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblAnalysisQuerySetting` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ParameterType` int NOT NULL DEFAULT 0,
  `ParmName` mediumtext NULL,
  `SettingID` int NOT NULL DEFAULT 0,
  `SetValue` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblAnalysisSetting` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `FileName` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LocationID` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `ParentID` int NOT NULL DEFAULT 0,
  `ProcName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblBaseTableItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BaseTable` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `ParentID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblInvReg` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `EndInvoNo` mediumtext NULL,
  `InvType` mediumtext NULL,
  `IsEnd` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `StartInvoNo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblRole` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblRoleModule` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ModuleId` int NOT NULL DEFAULT 0,
  `RoleId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblSetting` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BASETable` mediumtext NULL,
  `DescRIBTION` mediumtext NULL,
  `KeyNum` mediumtext NULL,
  `ModiOperId` bigint NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PIORITY` bigint NOT NULL DEFAULT 0,
  `SetValue` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `GblSystemMenu` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HmAdPatInfo` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LastOperDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuAdjust` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuAdjustDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuAdjustPlan` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuAdjustPlanDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuBack` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CompId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuBackDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `IsMargin` tinyint(1) NOT NULL DEFAULT 0,
  `VoucherNo` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuCheck` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `CheckTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `HouseId` int NOT NULL DEFAULT 0,
  `IsCheck` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuCheckDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BackIn` double NOT NULL DEFAULT 0,
  `BackOut` double NOT NULL DEFAULT 0,
  `BillId` int NOT NULL DEFAULT 0,
  `BuyIn` double NOT NULL DEFAULT 0,
  `CheckNum` double NOT NULL DEFAULT 0,
  `CompId` int NOT NULL DEFAULT 0,
  `Compare` mediumtext NULL,
  `DeptOut` double NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `InstoreNum` double NOT NULL DEFAULT 0,
  `IsBalance` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LoseOut` double NOT NULL DEFAULT 0,
  `OtherIn` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `SaleOut` double NOT NULL DEFAULT 0,
  `StcokNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuCheckSum` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuLose` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HouseId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `BillNo` mediumtext NULL,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Memo` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuLoseDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `Reason` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOtherIn` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `Reason` mediumtext NULL,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOtherInDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `InBatchNo` mediumtext NULL,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `CompId` int NOT NULL DEFAULT 0,
  `StoreDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ProduceDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LimitDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PNo` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOtherOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOtherOutDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ApplyId` int NOT NULL DEFAULT 0,
  `BillNO2` mediumtext NULL,
  `BillNo` mediumtext NULL,
  `DepotId` int NOT NULL DEFAULT 0,
  `HouseId` int NOT NULL DEFAULT 0,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OutMemo` mediumtext NULL,
  `RoomId` int NOT NULL DEFAULT 0,
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `YFOperId` int NOT NULL DEFAULT 0,
  `YFOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `YFSign` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuOutDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `InBatchId` int NOT NULL DEFAULT 0,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuPk` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuPkDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DrugNum` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `BillId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuPy` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuPydtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DrugNum` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `BillId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuSplit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuSplitIn` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuSplitOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStock` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillMan` mediumtext NULL,
  `BillNo` mediumtext NULL,
  `CompId` int NOT NULL DEFAULT 0,
  `HouseId` int NOT NULL DEFAULT 0,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStockDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `InBatchNo` mediumtext NULL,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `BarCode` mediumtext NULL,
  `ProduceDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LimitDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ManuId` int NOT NULL DEFAULT 0,
  `PNo` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStockReq` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ApplyHander` mediumtext NULL,
  `ApplyIdea` mediumtext NULL,
  `ApplyTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `MzRegNo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `CompId` int NOT NULL DEFAULT 0,
  `Status` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStockReqdtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `ManuId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStoreLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ActionStatus` int NOT NULL DEFAULT 0,
  `AfterStockNum` double NOT NULL DEFAULT 0,
  `AfterTotalStockNum` double NOT NULL DEFAULT 0,
  `BarCode` mediumtext NULL,
  `BeforeStockNum` double NOT NULL DEFAULT 0,
  `BeforeTotalStockNum` double NOT NULL DEFAULT 0,
  `BillNo` mediumtext NULL,
  `EmpId` int NOT NULL DEFAULT 0,
  `HappenNum` double NOT NULL DEFAULT 0,
  `HappenTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `HospitalID` int NOT NULL DEFAULT 0,
  `HouseId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LinkID` int NOT NULL DEFAULT 0,
  `LsActType` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `StoreDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `StoreName` mediumtext NULL,
  `StorePrice` double NOT NULL DEFAULT 0,
  `StoreQty` double NOT NULL DEFAULT 0,
  `StoreTime` mediumtext NULL,
  `TerminalSign` mediumtext NULL,
  `TypeId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuStores` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ActionStatus` int NOT NULL DEFAULT 0,
  `BarCode` mediumtext NULL,
  `CompId` int NOT NULL DEFAULT 0,
  `Dispense` mediumtext NULL,
  `DispenseName` mediumtext NULL,
  `FlagStop` tinyint(1) NOT NULL DEFAULT 0,
  `HouseId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `InBatchNo` mediumtext NULL,
  `InstoreNum` double NOT NULL DEFAULT 0,
  `IsBalance` tinyint(1) NOT NULL DEFAULT 0,
  `IsBid` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LimitDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LinkID` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MANUID` int NOT NULL DEFAULT 0,
  `OldStockNum` double NOT NULL DEFAULT 0,
  `PNo` mediumtext NULL,
  `PROAREAID` int NOT NULL DEFAULT 0,
  `ProduceDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RetailPrice` double NOT NULL DEFAULT 0,
  `StockNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `StopDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `StoreDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `StoreName` mediumtext NULL,
  `StoreQty` double NULL,
  `TypeId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuVoucher` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `HuVoucherDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `InEMR` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AuthOperId` int NOT NULL DEFAULT 0,
  `AuthOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CatalogId` int NOT NULL DEFAULT 0,
  `Content` longblob NULL,
  `HospId` int NOT NULL DEFAULT 0,
  `IsAuth` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RealeaseTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `IntegralsTable` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Integral` double NOT NULL DEFAULT 0,
  `LsState` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OutIntegral` double NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `TotalIntegral` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `LogFieldChanged` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `FieldName` mediumtext NULL,
  `FiledNameEnglish` mediumtext NULL,
  `NewValue` mediumtext NULL,
  `OldValue` mediumtext NULL,
  `OperContent` mediumtext NULL,
  `OperDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperIP` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperMac` mediumtext NULL,
  `OperName` mediumtext NULL,
  `OperTableName` mediumtext NULL,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperType` int NOT NULL DEFAULT 0,
  `Remark` mediumtext NULL,
  `TableDesc` mediumtext NULL,
  `TableID` int NOT NULL DEFAULT 0,
  `TableName` mediumtext NULL,
  `TableNum` int NOT NULL DEFAULT 0,
  `TablePKFiledName` mediumtext NULL,
  `TablePKValue` mediumtext NULL,
  `VipReckoningChargeId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `LogFieldChanged2` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OldValue` mediumtext NULL,
  `OperContent` mediumtext NULL,
  `OperDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperId` int NOT NULL DEFAULT 0,
  `OperName` mediumtext NULL,
  `TableDesc` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `LoginLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `MedicalHistory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `MedicalTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `MedicineChineseRecipe` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AfterWater` mediumtext NULL,
  `BeforeWater` mediumtext NULL,
  `CookMinute` mediumtext NULL,
  `DecoctNum` int NOT NULL DEFAULT 0,
  `FrequencyId` int NOT NULL DEFAULT 0,
  `LsCookSelf` int NOT NULL DEFAULT 0,
  `LsFire` int NOT NULL DEFAULT 0,
  `UsageId` int NOT NULL DEFAULT 0,
  `TmpRecipeEmrID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `MyAffairs` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AffairTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Content` mediumtext NULL,
  `LastUpdateTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LsState` tinyint(1) NOT NULL DEFAULT 0,
  `OperID` int NOT NULL DEFAULT 0,
  `RemindUserID` int NOT NULL DEFAULT 0,
  `RemindUserName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OUDOCSPANSub` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `SPANLimitNum` double NOT NULL DEFAULT 0,
  `SubLimitNum` int NOT NULL DEFAULT 0,
  `TimeSPANSubID` int NOT NULL DEFAULT 0,
  `WEEKPlanID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuAdvancecharge` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LastPayMoney` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuAdviserSchedule` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviserId` int NOT NULL DEFAULT 0,
  `BookLastTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `BookTotal` int NOT NULL DEFAULT 0,
  `IsStop` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `ScheduleDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SortNO` int NOT NULL DEFAULT 0,
  `StopOperId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuAntiHistory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HealthCheckUseId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuAuxiliaryCheck` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperLastDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Operid` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuCommunicateLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Comments` mediumtext NULL,
  `Name` mediumtext NULL,
  `NotifyType` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `Phone` mediumtext NULL,
  `ServiceTime` mediumtext NULL,
  `Type` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuConsultation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AttachePath` mediumtext NULL,
  `CaseHistory` mediumtext NULL,
  `ConsultationAdvice` mediumtext NULL,
  `ConsultationDoctors` mediumtext NULL,
  `ConsultationReason` mediumtext NULL,
  `CreateTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `EndTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `GroupId` mediumtext NULL,
  `PatientCode` mediumtext NULL,
  `PatientId` int NOT NULL DEFAULT 0,
  `PatientName` mediumtext NULL,
  `Proposer` mediumtext NULL,
  `ServiceTime` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDaySchedule` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DeleteTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DeletedOperID` int NOT NULL DEFAULT 0,
  `DiagRoomID` int NOT NULL DEFAULT 0,
  `DoctorId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsStop` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RegTypeId` int NOT NULL DEFAULT 0,
  `ScheduleDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `StopOperID` int NOT NULL DEFAULT 0,
  `TimeSpanId` int NOT NULL DEFAULT 0,
  `TotalNum` int NOT NULL DEFAULT 0,
  `BookLimitNum` int NOT NULL DEFAULT 0,
  `WeekPlanID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDayScheduleDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BooklimitNum` int NOT NULL DEFAULT 0,
  `ScheduleID` int NOT NULL DEFAULT 0,
  `TimeSpanSubID` int NOT NULL DEFAULT 0,
  `TotalNum` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDiagnosis` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DiseaseCode` mediumtext NULL,
  `DiseaseName` mediumtext NULL,
  `TJSuggestionId` int NOT NULL DEFAULT 0,
  `MedicalRecordId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDocRegType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDocSpanSub` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `SPANLimitNum` double NOT NULL DEFAULT 0,
  `SubLimitNum` int NOT NULL DEFAULT 0,
  `TimeSPANSubID` int NOT NULL DEFAULT 0,
  `WEEKPlanID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuDrugDistribute` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CancelOpId` int NOT NULL DEFAULT 0,
  `CancelTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ChargeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DeleteFlag` tinyint(1) NOT NULL DEFAULT 0,
  `DistributetOpId` int NOT NULL DEFAULT 0,
  `DistributetTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ExeQty` int NOT NULL DEFAULT 0,
  `ExecDeptId` int NOT NULL DEFAULT 0,
  `InvoId` int NOT NULL DEFAULT 0,
  `InvoNo` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsDistributed` tinyint(1) NOT NULL DEFAULT 0,
  `IsExchange` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelected` tinyint(1) NOT NULL DEFAULT 0,
  `IsTreat` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `PackSize` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `PatName` mediumtext NULL,
  `RecipeId` int NOT NULL DEFAULT 0,
  `Status` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuExecute` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ExecDate` mediumtext NULL,
  `InjectItemPlanID` int NOT NULL DEFAULT 0,
  `IsSkinTest` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `NDay` int NOT NULL DEFAULT 0,
  `NTime` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `RecipeDtlId` int NOT NULL DEFAULT 0,
  `RecipeId` int NOT NULL DEFAULT 0,
  `RecipeNum` mediumtext NULL,
  `Result` mediumtext NULL,
  `Status` int NOT NULL DEFAULT 0,
  `UpdateOperId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHealthCheckBase` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperLastDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `SymptomIds` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHealthCheckHit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperLastDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Operid` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHealthCheckUse` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperLastDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Operid` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHosFollowPaitent` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHosInfo` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviserID` int NOT NULL DEFAULT 0,
  `AdviserStatus` int NOT NULL DEFAULT 0,
  `Age` int NOT NULL DEFAULT 0,
  `AgeDay` int NOT NULL DEFAULT 0,
  `AgeString` mediumtext NULL,
  `BookingPurpose` mediumtext NULL,
  `BookingTel` mediumtext NULL,
  `CallDoctorId` int NOT NULL DEFAULT 0,
  `CancelFlag` int NOT NULL DEFAULT 0,
  `CancelOperId` int NOT NULL DEFAULT 0,
  `CancelTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CardNo` mediumtext NULL,
  `CnBookingPurpose` mediumtext NULL,
  `Comments` mediumtext NULL,
  `DeleteID` int NOT NULL DEFAULT 0,
  `DeleteTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DepartmentID` int NOT NULL DEFAULT 0,
  `DiagnDept` int NOT NULL DEFAULT 0,
  `DiagnoFee` double NOT NULL DEFAULT 0,
  `DocCode` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `EndMenstruationTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ExceptCancelFlag` int NOT NULL DEFAULT 0,
  `ExceptPrintFlag` int NOT NULL DEFAULT 0,
  `Height` double NOT NULL DEFAULT 0,
  `HideOperID` int NOT NULL DEFAULT 0,
  `HideOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `InvoIds` mediumtext NULL,
  `InvstatusNo` mediumtext NULL,
  `IsBaby` tinyint(1) NOT NULL DEFAULT 0,
  `IsCancel` int NOT NULL DEFAULT 0,
  `IsCharge` tinyint(1) NOT NULL DEFAULT 0,
  `IsHide` tinyint(1) NOT NULL DEFAULT 0,
  `IsHideIllness` tinyint(1) NOT NULL DEFAULT 0,
  `IsLL` tinyint(1) NOT NULL DEFAULT 0,
  `IsPreReg` tinyint(1) NOT NULL DEFAULT 0,
  `IsReturnVisit` tinyint(1) NOT NULL DEFAULT 0,
  `IsTj` tinyint(1) NOT NULL DEFAULT 0,
  `IsTjOver` tinyint(1) NOT NULL DEFAULT 0,
  `IsVoice` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LastOuHosInfoId` int NOT NULL DEFAULT 0,
  `MainInform` mediumtext NULL,
  `MedDeptId` int NOT NULL DEFAULT 0,
  `MedicareNo` mediumtext NULL,
  `MzRegNo` mediumtext NULL,
  `Name` mediumtext NULL,
  `NurseID` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OtherFee1` double NOT NULL DEFAULT 0,
  `OtherFee2` double NOT NULL DEFAULT 0,
  `PRERegTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Participants` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `PatTypeId` int NOT NULL DEFAULT 0,
  `PatTypeName` mediumtext NULL,
  `Pathography` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `RegDept` int NOT NULL DEFAULT 0,
  `RegDeptAlias` mediumtext NULL,
  `RegFee` double NOT NULL DEFAULT 0,
  `RegRoomAddress` mediumtext NULL,
  `RegTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RegTypeId` int NOT NULL DEFAULT 0,
  `RoomNo` mediumtext NULL,
  `Sex` mediumtext NULL,
  `Status` int NOT NULL DEFAULT 0,
  `TallyDiag` int NOT NULL DEFAULT 0,
  `TimeBegin` mediumtext NULL,
  `TimeEnd` mediumtext NULL,
  `TimeSpanId` int NOT NULL DEFAULT 0,
  `TimeSpanSubId` int NOT NULL DEFAULT 0,
  `TimeSpanSubName` mediumtext NULL,
  `TreatmentAdvise` mediumtext NULL,
  `VisitContent` mediumtext NULL,
  `WbCode` mediumtext NULL,
  `Weight` double NOT NULL DEFAULT 0,
  `YbKind` int NOT NULL DEFAULT 0,
  `ZjDoctorID` int NOT NULL DEFAULT 0,
  `ZjOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ZjSummary` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHosPurpose` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Purpose` mediumtext NULL,
  `HosId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuHospitalization` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HospitalizationType` int NOT NULL DEFAULT 0,
  `HealthCheckHitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuInvoice` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AccountAmount` double NOT NULL DEFAULT 0,
  `AccountRenDone` double NOT NULL DEFAULT 0,
  `AddFee` double NOT NULL DEFAULT 0,
  `AmountPay` double NOT NULL DEFAULT 0,
  `ArrearsTypeId` int NOT NULL DEFAULT 0,
  `Beprice` double NOT NULL DEFAULT 0,
  `CancelMemo` mediumtext NULL,
  `CancelOperId` int NOT NULL DEFAULT 0,
  `CancelOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CheckTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CurrentArrears` double NOT NULL DEFAULT 0,
  `CurrentPay` double NOT NULL DEFAULT 0,
  `DJRegid` mediumtext NULL,
  `DiscountNum` double NOT NULL DEFAULT 0,
  `DoctorId` int NOT NULL DEFAULT 0,
  `FactGet` double NOT NULL DEFAULT 0,
  `HOSTName` mediumtext NULL,
  `HideOperID` int NOT NULL DEFAULT 0,
  `HideOperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `HospitalId` int NOT NULL DEFAULT 0,
  `Insurance` int NOT NULL DEFAULT 0,
  `InvoDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `InvoId` int NOT NULL DEFAULT 0,
  `InvoNo` mediumtext NULL,
  `InvoLastId` int NOT NULL DEFAULT 0,
  `InvoStatus` int NOT NULL DEFAULT 0,
  `InvoTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `InvoiceId` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsCancel` tinyint(1) NOT NULL DEFAULT 0,
  `IsHide` tinyint(1) NOT NULL DEFAULT 0,
  `IsPrintInvoice` tinyint(1) NOT NULL DEFAULT 0,
  `IsTally` tinyint(1) NOT NULL DEFAULT 0,
  `IsVerify` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MedicalAmount` double NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `PatTypeId` int NOT NULL DEFAULT 0,
  `PatientId` int NOT NULL DEFAULT 0,
  `PaySelf` double NOT NULL DEFAULT 0,
  `PrepayNum` double NOT NULL DEFAULT 0,
  `PreviousArrears` double NOT NULL DEFAULT 0,
  `Remark` mediumtext NULL,
  `ScaleID` int NOT NULL DEFAULT 0,
  `TallyCancelOperId` int NOT NULL DEFAULT 0,
  `TallyNo` mediumtext NULL,
  `VipCardID` int NOT NULL DEFAULT 0,
  `VipCode` mediumtext NULL,
  `VisitId` int NOT NULL DEFAULT 0,
  `YBMzRegid` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuInvoiceDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Amount` double NOT NULL DEFAULT 0,
  `AmountPay` double NOT NULL DEFAULT 0,
  `ChargeId` int NOT NULL DEFAULT 0,
  `ChargeType` int NOT NULL DEFAULT 0,
  `ComboId` int NOT NULL DEFAULT 0,
  `DiscDiag` double NOT NULL DEFAULT 0,
  `DoctorId` int NOT NULL DEFAULT 0,
  `ExeQty` int NOT NULL DEFAULT 0,
  `ExecLocId` int NOT NULL DEFAULT 0,
  `HowMany` int NOT NULL DEFAULT 0,
  `InputTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `InvItemCode` mediumtext NULL,
  `InvItemId` int NOT NULL DEFAULT 0,
  `InvoId` int NOT NULL DEFAULT 0,
  `InvoiceClass` int NOT NULL DEFAULT 0,
  `IsExchange` tinyint(1) NOT NULL DEFAULT 0,
  `IsFinal` tinyint(1) NOT NULL DEFAULT 0,
  `IsVipDeduction` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsPerform` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `Otherdept` int NOT NULL DEFAULT 0,
  `PackSize` int NOT NULL DEFAULT 0,
  `PayCost` double NOT NULL DEFAULT 0,
  `PayCounts` double NOT NULL DEFAULT 0,
  `Price` double NOT NULL DEFAULT 0,
  `RecipeItemId` int NOT NULL DEFAULT 0,
  `SaleDeptId` int NOT NULL DEFAULT 0,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `Totality` double NOT NULL DEFAULT 0,
  `VipDeductionCount` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuInvoiceInvItemSum` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `InvoId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ItemCatCnt` mediumtext NULL,
  `ItemCatId` int NOT NULL DEFAULT 0,
  `InvItemId` int NOT NULL DEFAULT 0,
  `Amount` double NOT NULL DEFAULT 0,
  `AmountPay` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuInvoicePay` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Amount` double NOT NULL DEFAULT 0,
  `BackPayWAYID` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `InvoId` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Money` int NOT NULL DEFAULT 0,
  `MoneyType` double NOT NULL DEFAULT 0,
  `OrderNO` mediumtext NULL,
  `PayWayName` mediumtext NULL,
  `PaywayId` int NOT NULL DEFAULT 0,
  `SheetNO` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuMedicalRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `MainInform` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OnsetDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Pathography` mediumtext NULL,
  `PhysicalExam` mediumtext NULL,
  `TreatmentAdvise` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuOrderInfo` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AreaId` int NOT NULL DEFAULT 0,
  `BillNo` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `Mobile` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OrderLive` int NOT NULL DEFAULT 0,
  `OrderStart` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  `PatName` mediumtext NULL,
  `PayStart` double NOT NULL DEFAULT 0,
  `PayWay` int NOT NULL DEFAULT 0,
  `ProvinceId` int NOT NULL DEFAULT 0,
  `RegionId` int NOT NULL DEFAULT 0,
  `ServiceTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `SexName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuPatientGroup` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IllName` mediumtext NULL,
  `OuhosinfoId` int NOT NULL DEFAULT 0,
  `PatientGroup` mediumtext NULL,
  `XmlId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuRecharge` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Amount` double NOT NULL DEFAULT 0,
  `Balance` double NOT NULL DEFAULT 0,
  `CardNo` mediumtext NULL,
  `Comments` mediumtext NULL,
  `Givenamount` double NOT NULL DEFAULT 0,
  `Givenamounthis` double NOT NULL DEFAULT 0,
  `Income` double NOT NULL DEFAULT 0,
  `IndividualPay` double NOT NULL DEFAULT 0,
  `IndividualPayhis` double NOT NULL DEFAULT 0,
  `InvoID` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegID` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperType` int NOT NULL DEFAULT 0,
  `Operator` mediumtext NULL,
  `OperatorID` int NOT NULL DEFAULT 0,
  `OuRID` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `PayOut` double NOT NULL DEFAULT 0,
  `PayWay` int NOT NULL DEFAULT 0,
  `RDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Status` int NOT NULL DEFAULT 0,
  `VipCardID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuRecipe` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Comments` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `ExecDeptID` mediumtext NULL,
  `HospitalID` int NOT NULL DEFAULT 0,
  `HowMany` int NOT NULL DEFAULT 0,
  `IsExecuted` tinyint(1) NOT NULL DEFAULT 0,
  `IsPend` tinyint(1) NOT NULL DEFAULT 0,
  `IsPriority` tinyint(1) NOT NULL DEFAULT 0,
  `IsVoid` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsRepType` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OuChargeDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `RecipeNum` mediumtext NULL,
  `RecipeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuRecipeChin` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AfterWater` mediumtext NULL,
  `BeforeWater` mediumtext NULL,
  `CookMinute` mediumtext NULL,
  `DecoctNum` int NOT NULL DEFAULT 0,
  `FrequencyId` int NOT NULL DEFAULT 0,
  `LsCookSelf` int NOT NULL DEFAULT 0,
  `LsFire` int NOT NULL DEFAULT 0,
  `RecipeId` int NOT NULL DEFAULT 0,
  `RecipeNum` mediumtext NULL,
  `UsageId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuRecipeDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AcquisitionTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ActualPrice` double NOT NULL DEFAULT 0,
  `AddMemo` mediumtext NULL,
  `AfterWater` mediumtext NULL,
  `Age` mediumtext NULL,
  `Amount` double NOT NULL DEFAULT 0,
  `AmountDiscount` double NOT NULL DEFAULT 0,
  `AmountPay` double NOT NULL DEFAULT 0,
  `ApCateNo` int NOT NULL DEFAULT 0,
  `BeforeWater` mediumtext NULL,
  `BirthDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CanModify` tinyint(1) NOT NULL DEFAULT 0,
  `CardNo` mediumtext NULL,
  `ChrgsFlag` int NOT NULL DEFAULT 0,
  `ChrgsNum` int NOT NULL DEFAULT 0,
  `ClinicNo` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `Comments` mediumtext NULL,
  `CompleteTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CookType` mediumtext NULL,
  `Days` int NOT NULL DEFAULT 0,
  `DiscDiag` double NOT NULL DEFAULT 0,
  `DoctorId` int NOT NULL DEFAULT 0,
  `DoctorName` mediumtext NULL,
  `Dosage` double NOT NULL DEFAULT 0,
  `DosesCnt` mediumtext NULL,
  `DripRates` mediumtext NULL,
  `DrugEfficacy` mediumtext NULL,
  `DrugFormId` int NOT NULL DEFAULT 0,
  `DrugInstruction` mediumtext NULL,
  `DrugTaboos` mediumtext NULL,
  `Duration` mediumtext NULL,
  `ExecLocId` int NOT NULL DEFAULT 0,
  `ExecOperID` int NOT NULL DEFAULT 0,
  `FeeMzId` int NOT NULL DEFAULT 0,
  `Fre` mediumtext NULL,
  `FreeCharge` int NOT NULL DEFAULT 0,
  `FrequencyId` int NOT NULL DEFAULT 0,
  `FrequencyName` mediumtext NULL,
  `GroupNum` int NOT NULL DEFAULT 0,
  `HerbCount` int NOT NULL DEFAULT 0,
  `HowMany` int NOT NULL DEFAULT 0,
  `INVONO` mediumtext NULL,
  `InputTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `IsAcquisition` tinyint(1) NOT NULL DEFAULT 0,
  `IsAssist` tinyint(1) NOT NULL DEFAULT 0,
  `IsAttach` tinyint(1) NOT NULL DEFAULT 0,
  `IsAutoCharge` tinyint(1) NOT NULL DEFAULT 0,
  `IsBP` tinyint(1) NOT NULL DEFAULT 0,
  `IsBack` tinyint(1) NOT NULL DEFAULT 0,
  `IsCharge` tinyint(1) NOT NULL DEFAULT 0,
  `IsCharged` tinyint(1) NOT NULL DEFAULT 0,
  `IsDisposal` tinyint(1) NOT NULL DEFAULT 0,
  `IsDoctorInput` tinyint(1) NOT NULL DEFAULT 0,
  `IsIssue` tinyint(1) NOT NULL DEFAULT 0,
  `IsOper` tinyint(1) NOT NULL DEFAULT 0,
  `IsOtherFee` tinyint(1) NOT NULL DEFAULT 0,
  `IsPage` tinyint(1) NOT NULL DEFAULT 0,
  `IsPatExecute` tinyint(1) NOT NULL DEFAULT 0,
  `IsReceive` tinyint(1) NOT NULL DEFAULT 0,
  `IsRed` tinyint(1) NOT NULL DEFAULT 0,
  `IsShow` int NOT NULL DEFAULT 0,
  `IsStart` mediumtext NULL,
  `IsUsageItem` tinyint(1) NOT NULL DEFAULT 0,
  `IsVipDeduction` tinyint(1) NOT NULL DEFAULT 0,
  `IsVoid` tinyint(1) NOT NULL DEFAULT 0,
  `IsWestern` tinyint(1) NOT NULL DEFAULT 0,
  `ItemHIPId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `ItemTypeName` mediumtext NULL,
  `ListNum` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsRepType` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `MemoOperID` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `MzRepTypeId` mediumtext NULL,
  `NeedSkinTest` mediumtext NULL,
  `NeedSkinTestName` mediumtext NULL,
  `NeedSkinTestPass` mediumtext NULL,
  `NumberOfDays` mediumtext NULL,
  `OldDiscDiag` double NOT NULL DEFAULT 0,
  `OldPriceDiag` double NOT NULL DEFAULT 0,
  `OverTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OverlayPrice` double NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PackWay` mediumtext NULL,
  `PagePrice` double NOT NULL DEFAULT 0,
  `PatName` mediumtext NULL,
  `PatTypeName` mediumtext NULL,
  `PlanExecuteTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Price` double NOT NULL DEFAULT 0,
  `PriceDiag` double NOT NULL DEFAULT 0,
  `Qty` mediumtext NULL,
  `ReceiveTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RecipeDtlId` int NOT NULL DEFAULT 0,
  `RecipeId` int NOT NULL DEFAULT 0,
  `RecipeNum` mediumtext NULL,
  `RepUserId` int NOT NULL DEFAULT 0,
  `SamlingType` int NOT NULL DEFAULT 0,
  `Sex` mediumtext NULL,
  `SiUnits` mediumtext NULL,
  `SkinTestCondition` mediumtext NULL,
  `SourceId` int NOT NULL DEFAULT 0,
  `SourceName` mediumtext NULL,
  `Spec` mediumtext NULL,
  `SpecialUsage` mediumtext NULL,
  `SpecimenCode` mediumtext NULL,
  `TestMemo` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `TjLocationName` mediumtext NULL,
  `TjPackageID` int NOT NULL DEFAULT 0,
  `TjStatus` int NOT NULL DEFAULT 0,
  `Totality` double NOT NULL DEFAULT 0,
  `TypeTokenCode` mediumtext NULL,
  `UnitDiag` mediumtext NULL,
  `UnitDiagId` int NOT NULL DEFAULT 0,
  `UnitTakeId` int NOT NULL DEFAULT 0,
  `UnitTakeName` mediumtext NULL,
  `UsageId` int NOT NULL DEFAULT 0,
  `UsageName` mediumtext NULL,
  `VipLeftCount` int NOT NULL DEFAULT 0,
  `VipPriceDiag` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuRecipeIssue` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuService` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CreateDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LocationId` int NOT NULL DEFAULT 0,
  `OuHosInfoId` int NOT NULL DEFAULT 0,
  `PatientId` int NOT NULL DEFAULT 0,
  `ServiceType` int NOT NULL DEFAULT 0,
  `UserId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuServiceDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BsItemId` int NOT NULL DEFAULT 0,
  `OuHosInfoId` int NOT NULL DEFAULT 0,
  `OuServiceId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuTreatmentRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Diagnosis` mediumtext NULL,
  `DocLevType` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `Treatment` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuUseDrug` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HealthCheckUseId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuVitalSigns` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BMI` double NOT NULL DEFAULT 0,
  `Height` int NOT NULL DEFAULT 0,
  `ModifiedOperId` int NOT NULL DEFAULT 0,
  `ModifiedTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `Weight` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuWebPreReg` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `Sex` mediumtext NULL,
  `Phone` mediumtext NULL,
  `WebUserCode` mediumtext NULL,
  `PreRegTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Comments` mediumtext NULL,
  `Status` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `CancelReason` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OuceTemplateRpData` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OulInstDetails` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HouId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `Quantity` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `RgRtDisFlag` tinyint(1) NOT NULL DEFAULT 0,
  `Sequence` mediumtext NULL,
  `StockPrice` double NOT NULL DEFAULT 0,
  `UnitID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OulInstInvoice` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HouId` int NOT NULL DEFAULT 0,
  `IsDistributed` tinyint(1) NOT NULL DEFAULT 0,
  `OpRate` mediumtext NULL,
  `RgRtPresTag` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `OulInvoiceReg` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `InvoNo` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ProcessSlipRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsPay` tinyint(1) NOT NULL DEFAULT 0,
  `PayCost` double NOT NULL DEFAULT 0,
  `PayCounts` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `PurchaseOrder` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `QCDetection` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CkmId` int NOT NULL DEFAULT 0,
  `TjItemCode` mediumtext NULL,
  `QCstandId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `QCReagentBatches` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CKMId` int NOT NULL DEFAULT 0,
  `DueTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `QCNum` int NOT NULL DEFAULT 0,
  `QCReagentlot` mediumtext NULL,
  `QCReagentName` mediumtext NULL,
  `QCstandId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `QCstandard` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CKMId` int NOT NULL DEFAULT 0,
  `QCCode` mediumtext NULL,
  `QCName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `QuerySystem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DepartmentName` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `DoctorName` mediumtext NULL,
  `Floor` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `MzregId` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Unix` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ReceiptsDataModifyLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `RowId` int NOT NULL DEFAULT 0,
  `RowValue` mediumtext NULL,
  `TableId` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ReceiptsDeleteInvoice` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `InvoiceId` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RecordLocation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `LocationId` int NOT NULL DEFAULT 0,
  `LocationDescribe` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmAdjust` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmAdjustDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmAppDrug` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNo` mediumtext NULL,
  `HouseId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RoomId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmAppDrugDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmApplback` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `HouseId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `RoomId` int NOT NULL DEFAULT 0,
  `BillNo` mediumtext NULL,
  `IsSign` tinyint(1) NOT NULL DEFAULT 0,
  `SignOperId` int NOT NULL DEFAULT 0,
  `SignTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmApplbackDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `DrugNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmBack` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmBackDetail` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmCheck` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmCheckDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmCheckGroupDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmCheckSum` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmGroupPrintNum` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmKOutDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmKsBack` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmKsBackDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmKsOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmLose` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmLoseDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmMove` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmMoveDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOtherIn` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOtherInDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOutDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOutOth` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmOutOthDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmPk` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmPkDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmPy` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmPyDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmSending` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmSplit` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmSplitIn` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmSplitOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmStoreLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `RoomId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `LsActType` int NOT NULL DEFAULT 0,
  `HappenTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `HappenNum` double NOT NULL DEFAULT 0,
  `BeforeStockNum` double NOT NULL DEFAULT 0,
  `AfterStockNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `BillNo` mediumtext NULL,
  `Memo` mediumtext NULL,
  `UnitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmUnderline` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmZyBack` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmZyBackDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmZyOut` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RmZyOutDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `Rmstores` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `RoomId` int NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `InBatchId` int NOT NULL DEFAULT 0,
  `CompId` int NOT NULL DEFAULT 0,
  `ProduceDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `LimitDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `StockNum` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `UnitId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RtCoursePerson` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ApplyTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CourseID` int NOT NULL DEFAULT 0,
  `IsCancel` tinyint(1) NOT NULL DEFAULT 0,
  `IsFree` tinyint(1) NOT NULL DEFAULT 0,
  `IsTeacher` tinyint(1) NOT NULL DEFAULT 0,
  `PayAmount` double NOT NULL DEFAULT 0,
  `PayTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PayType` int NOT NULL DEFAULT 0,
  `PID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RtPersonnel` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BirthDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `DeptID` int NOT NULL DEFAULT 0,
  `Introduce` mediumtext NULL,
  `JobTitle` mediumtext NULL,
  `Mobile` mediumtext NULL,
  `PersonID` int NOT NULL DEFAULT 0,
  `Photo` longblob NULL,
  `Sex` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `SchedulerCongfig` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `StoreHouOutLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DeliverNum` mediumtext NULL,
  `DetailTableName` mediumtext NULL,
  `DoseFormNum` int NOT NULL DEFAULT 0,
  `EvidenceInfo` mediumtext NULL,
  `HappenTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ItemDetailsID` int NOT NULL DEFAULT 0,
  `ItemID` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `OperID` int NOT NULL DEFAULT 0,
  `OperLocId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OperType` mediumtext NULL,
  `RetailPrice` double NOT NULL DEFAULT 0,
  `StockPrice` double NOT NULL DEFAULT 0,
  `UnitID` int NOT NULL DEFAULT 0,
  `HappenNum` double NOT NULL DEFAULT 0,
  `InBatchID` int NULL,
  `StockPriceIn` double NOT NULL DEFAULT 0,
  `StoreHouOutID1` int NOT NULL DEFAULT 0,
  `StoreHouOutNumID2` int NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `SysSequenceConfig` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CurrentValue` int NOT NULL DEFAULT 0,
  `DateFormat` mediumtext NULL,
  `Prefix` mediumtext NULL,
  `ResetType` int NOT NULL DEFAULT 0,
  `SequenceLen` int NOT NULL DEFAULT 0,
  `SequenceName` mediumtext NULL,
  `LocationId` int NOT NULL DEFAULT 0,
  `LastTime` datetime NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TimingMessage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `MessageContent` mediumtext NULL,
  `Mobile` mediumtext NULL,
  `MsgError` mediumtext NULL,
  `PatID` int NOT NULL DEFAULT 0,
  `SendNum` int NOT NULL DEFAULT 0,
  `SendState` int NOT NULL DEFAULT 0,
  `SendTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Sex` mediumtext NULL,
  `TaskID` int NOT NULL DEFAULT 0,
  `Address` mediumtext NULL,
  `CreateDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatientName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TimingSendTask` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CreateDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CreatId` int NOT NULL DEFAULT 0,
  `CreatOperID` int NOT NULL DEFAULT 0,
  `MessageContent` mediumtext NULL,
  `MsgError` mediumtext NULL,
  `Name` mediumtext NULL,
  `SendTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `TaskState` int NOT NULL DEFAULT 0,
  `TaskType` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjChannel` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `TjitemCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjDisease` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Flag` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `SID` int NOT NULL DEFAULT 0,
  `TjLocationID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjItemAssessment` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjItemInterface` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ItemInterface` mediumtext NULL,
  `Plan` int NOT NULL DEFAULT 0,
  `TjItemCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjItemRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AbnormalTips` mediumtext NULL,
  `CKMId` int NOT NULL DEFAULT 0,
  `Commentary` mediumtext NULL,
  `CommonProblem` mediumtext NULL,
  `DataType` mediumtext NULL,
  `Describe` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `GroupItemCode` mediumtext NULL,
  `IsAbNormal` tinyint(1) NOT NULL DEFAULT 0,
  `IsApproval` tinyint(1) NOT NULL DEFAULT 0,
  `IsCharge` tinyint(1) NOT NULL DEFAULT 0,
  `IsGroup` tinyint(1) NOT NULL DEFAULT 0,
  `IsOver` tinyint(1) NOT NULL DEFAULT 0,
  `IsSelected` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `LastTjResult` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OuRecipeDtlID` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `Properties` mediumtext NULL,
  `QCReagentlot` mediumtext NULL,
  `QCstandId` int NOT NULL DEFAULT 0,
  `ReferLow` double NOT NULL DEFAULT 0,
  `ReferLowT` mediumtext NULL,
  `ReferTop` double NOT NULL DEFAULT 0,
  `ReferTopT` mediumtext NULL,
  `ReferType` mediumtext NULL,
  `SourceId` int NOT NULL DEFAULT 0,
  `TestIllustration` mediumtext NULL,
  `TjCode` mediumtext NULL,
  `TjItemCode` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  `TjResult` mediumtext NULL,
  `TjResultCopy` mediumtext NULL,
  `ZuHeCode` mediumtext NULL,
  `SampleNum` int NOT NULL DEFAULT 0,
  `SendStatus` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjItemResultTmp` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Diagnosis` mediumtext NULL,
  `ReferResult` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjPackage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `Comments` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiOperName` mediumtext NULL,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `Sex` mediumtext NULL,
  `SuitableSex` int NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  `ZdyCode` mediumtext NULL,
  `PackagePrice` double NOT NULL DEFAULT 0,
  `VIPAmount` double NOT NULL DEFAULT 0,
  `UseRange` int NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjPackageDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `TjItemCode` mediumtext NULL,
  `TjPackageID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjPlan` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjResultImage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Image` longblob NULL,
  `ImgName` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OuRecipeDtlID` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjSuggestion` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ClassId` int NOT NULL DEFAULT 0,
  `Complaint` mediumtext NULL,
  `DiseaseCode` mediumtext NULL,
  `Flag` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `ModiOperId` int NOT NULL DEFAULT 0,
  `ModiTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `PresentHistory` mediumtext NULL,
  `PyCode` mediumtext NULL,
  `Suggestion` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TjSummary` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CAnalysis` mediumtext NULL,
  `DoctorId` int NOT NULL DEFAULT 0,
  `IsOver` tinyint(1) NOT NULL DEFAULT 0,
  `ItemID` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `SaveTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Suggestion` mediumtext NULL,
  `Summary` mediumtext NULL,
  `TjLocationID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TmpEmr` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Code` mediumtext NULL,
  `Description` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsOpenType` int NOT NULL DEFAULT 0,
  `Name` mediumtext NULL,
  `OperID` int NOT NULL DEFAULT 0,
  `OrderBy` int NOT NULL DEFAULT 0,
  `ParentID` int NOT NULL DEFAULT 0,
  `UseType` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TmpOuConsultation` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ConsultationAdvice` mediumtext NULL,
  `ConsultationReason` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OrderBy` int NOT NULL DEFAULT 0,
  `TmpName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TmpOuEmr` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Abortion` mediumtext NULL,
  `AllErgy` mediumtext NULL,
  `Complaint` mediumtext NULL,
  `FamilyHistoryOther` mediumtext NULL,
  `GroupMain` mediumtext NULL,
  `GroupSub` mediumtext NULL,
  `Impression` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `LsOpenType` int NOT NULL DEFAULT 0,
  `MainInform` mediumtext NULL,
  `Menarche` mediumtext NULL,
  `Name` mediumtext NULL,
  `OperId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OtherHistory` mediumtext NULL,
  `PhysicalCheck` mediumtext NULL,
  `PresentHistory` mediumtext NULL,
  `SickHist` mediumtext NULL,
  `TBP` mediumtext NULL,
  `ToothCaseContId` int NOT NULL DEFAULT 0,
  `TP` mediumtext NULL,
  `TR` mediumtext NULL,
  `Treatment` mediumtext NULL,
  `TT` mediumtext NULL,
  `Type` mediumtext NULL,
  `UsDrugCase` mediumtext NULL,
  `Analys` mediumtext NULL,
  `CheckCT` mediumtext NULL,
  `CheckUp` mediumtext NULL,
  `Disposal` mediumtext NULL,
  `Others` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TmpRecipeEmr` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `GroupMain` mediumtext NULL,
  `GroupSub` mediumtext NULL,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `LsOpenType` int NOT NULL DEFAULT 0,
  `RecipeName` mediumtext NULL,
  `TMPName` mediumtext NULL,
  `Type` mediumtext NULL,
  `XdRpGroupSubName` mediumtext NULL,
  `LsRepType` int NOT NULL DEFAULT 0,
  `LocationId` int NOT NULL DEFAULT 0,
  `MemoOperID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TmpRecipeEmrDtl` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Days` int NOT NULL DEFAULT 0,
  `Dosage` double NOT NULL DEFAULT 0,
  `FrequencyId` int NOT NULL DEFAULT 0,
  `GroupNum` int NOT NULL DEFAULT 0,
  `ItemID` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `PriceDiag` double NOT NULL DEFAULT 0,
  `Spec` mediumtext NULL,
  `Totality` double NOT NULL DEFAULT 0,
  `UnitDiagID` int NOT NULL DEFAULT 0,
  `UnitTakeId` int NOT NULL DEFAULT 0,
  `UsageId` int NOT NULL DEFAULT 0,
  `TmpRecipeEmrId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCaseContent` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `OrderBy` int NOT NULL DEFAULT 0,
  `ParentId` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `TypeID` int NOT NULL DEFAULT 0,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCaseContentType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `TypeName` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCaseHistory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviceNotice` mediumtext NULL,
  `CheckCT` mediumtext NULL,
  `CheckCTXRay` mediumtext NULL,
  `Diagnosis` mediumtext NULL,
  `IsClearTooths` tinyint(1) NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatId` int NOT NULL DEFAULT 0,
  `PersonHistory` mediumtext NULL,
  `ToothPosition` mediumtext NULL,
  `ToothType` int NOT NULL DEFAULT 0,
  `TreatmentPlan` mediumtext NULL,
  `TreatmentProcess` mediumtext NULL,
  `MainInform` mediumtext NULL,
  `SickHist` mediumtext NULL,
  `QueueId` int NOT NULL DEFAULT 0,
  `MzRegId` int NOT NULL DEFAULT 0,
  `SearchMemo` mediumtext NULL,
  `CaseID` int NOT NULL DEFAULT 0,
  `ToothDescription` mediumtext NULL,
  `MedicalHistory` mediumtext NULL,
  `SpecialistCheck` mediumtext NULL,
  `AuxiliaryCheck` mediumtext NULL,
  `SugPhrasesTemplateInfo` mediumtext NULL,
  `Operation` mediumtext NULL,
  `DoctorAdvice` mediumtext NULL,
  `VisitDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCaseHistoryType` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `ParentId` int NOT NULL DEFAULT 0,
  `PyCode` mediumtext NULL,
  `WbCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCheck` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CheckCT` mediumtext NULL,
  `DiagnoseID` int NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `QueueId` int NOT NULL DEFAULT 0,
  `RecordId` int NOT NULL DEFAULT 0,
  `TreatmentId` int NOT NULL DEFAULT 0,
  `CaseID` int NOT NULL DEFAULT 0,
  `Symptom` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothCoures` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Coures` mediumtext NULL,
  `DiagnoseID` int NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `RecordId` int NOT NULL DEFAULT 0,
  `TreatmentId` int NOT NULL DEFAULT 0,
  `CaseID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothDiagnose` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Diagnose` mediumtext NULL,
  `DiagnoseID` int NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `RecordId` int NOT NULL DEFAULT 0,
  `TreatmentId` int NOT NULL DEFAULT 0,
  `CaseID` int NOT NULL DEFAULT 0,
  `Describe` mediumtext NULL,
  `Diagnosetype` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothEmr` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AdviceNotice` mediumtext NULL,
  `MainInform` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PersonHistory` mediumtext NULL,
  `SickHist` mediumtext NULL,
  `EMRStatus` int NOT NULL DEFAULT 0,
  `IsFinish` tinyint(1) NOT NULL DEFAULT 0,
  `IsTemp` tinyint(1) NOT NULL DEFAULT 0,
  `ModifierID` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothImage` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BitmapImageSource` longblob NULL,
  `CaseID` int NOT NULL DEFAULT 0,
  `ImageDate` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ImageTypePath` mediumtext NULL,
  `ImgName` mediumtext NULL,
  `MzRegId` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  `TjCode` mediumtext NULL,
  `TjLocationId` int NOT NULL DEFAULT 0,
  `ToothCaseHistoryId` int NOT NULL DEFAULT 0,
  `Type` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothMedicalRecords` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CaseID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothTreatmentPlan` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DiagnoseID` int NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `RecordId` int NOT NULL DEFAULT 0,
  `TreatmentId` int NOT NULL DEFAULT 0,
  `TreatmentPlan` mediumtext NULL,
  `CaseID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `ToothXRay` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CheckCTXRay` mediumtext NULL,
  `DiagnoseID` int NOT NULL DEFAULT 0,
  `P1` mediumtext NULL,
  `P2` mediumtext NULL,
  `P3` mediumtext NULL,
  `P4` mediumtext NULL,
  `PatId` int NOT NULL DEFAULT 0,
  `QueueId` int NOT NULL DEFAULT 0,
  `RecordId` int NOT NULL DEFAULT 0,
  `TreatmentId` int NOT NULL DEFAULT 0,
  `CaseID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TreeNodeTempate` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Name` mediumtext NULL,
  `NodeLv` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `TreePropertyNodeItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `UpVersion` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DbVersionNum` int NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `VersionId` int NOT NULL DEFAULT 0,
  `VersionIisFilePath` mediumtext NULL,
  `VersionNum` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `UpdateServiceLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CustomId` int NOT NULL DEFAULT 0,
  `IsUpdateSuccess` tinyint(1) NOT NULL DEFAULT 0,
  `Memo` mediumtext NULL,
  `SqlScriptId` int NOT NULL DEFAULT 0,
  `UpdateTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `UpdateVersionNum` int NOT NULL DEFAULT 0,
  `UpVersionId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `UpdateVersionSqlScript` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `SQLScript` mediumtext NULL,
  `UpdateOrderBy` int NOT NULL DEFAULT 0,
  `UpVersionId` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `UserEnterMemory` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `AllPYCode` mediumtext NULL,
  `Content` mediumtext NULL,
  `FirstPYCode` mediumtext NULL,
  `OwnerID` int NOT NULL DEFAULT 0,
  `Source` mediumtext NULL,
  `WBCode` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VersionFile` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `DownLoadLocation` mediumtext NULL,
  `IsZip` tinyint(1) NOT NULL DEFAULT 0,
  `UpVersionId` int NOT NULL DEFAULT 0,
  `FileContent` longblob NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipBinding` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CardNo` mediumtext NULL,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatName` mediumtext NULL,
  `VipCardID` int NOT NULL DEFAULT 0,
  `VipID` int NOT NULL DEFAULT 0,
  `Age` int NOT NULL DEFAULT 0,
  `IsCardHolder` tinyint(1) NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipCard` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BeginTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CardNo` mediumtext NULL,
  `CardNumber` mediumtext NULL,
  `CardStatus` int NOT NULL DEFAULT 0,
  `DeleteID` int NOT NULL DEFAULT 0,
  `Discount` double NOT NULL DEFAULT 0,
  `EndTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `IntroducerID` int NOT NULL DEFAULT 0,
  `IntroducerName` mediumtext NULL,
  `IntroducerReward` double NOT NULL DEFAULT 0,
  `ModifyID` int NOT NULL DEFAULT 0,
  `ModifyTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Name` mediumtext NULL,
  `Password` mediumtext NULL,
  `PatID` int NOT NULL DEFAULT 0,
  `Status` int NOT NULL DEFAULT 0,
  `VipCardNo` mediumtext NULL,
  `VIPCode` mediumtext NULL,
  `VipLevelID` int NOT NULL DEFAULT 0,
  `VipTypeID` int NOT NULL DEFAULT 0,
  `Code` mediumtext NULL,
  `Balance` double NOT NULL DEFAULT 0,
  `Banlance1` double NOT NULL DEFAULT 0,
  `Banlance2` double NOT NULL DEFAULT 0,
  `RechargeAmount` double NOT NULL DEFAULT 0,
  `StartAmount` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipCardLog` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CancelReason` mediumtext NULL,
  `CreateID` int NOT NULL DEFAULT 0,
  `CreateTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `CancelID` int NULL,
  `CancelTime` datetime NULL,
  `ModifyID` int NULL,
  `ModifyTime` datetime NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipChargeConfig` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `VipLevelID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipChargeItem` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `ItemId` int NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `TotalCount` int NOT NULL DEFAULT 0,
  `VccID` int NOT NULL DEFAULT 0,
  `VipLevelID` int NOT NULL DEFAULT 0,
  `IsDiscount` tinyint(1) NOT NULL DEFAULT 0,
  `DiscountPrice` double NOT NULL DEFAULT 0,
  `Price` double NOT NULL DEFAULT 0,
  `VIPPrice` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipCoupon` (
  `ID` int NOT NULL AUTO_INCREMENT,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipIntegral` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `Comments` mediumtext NULL,
  `Integral` double NOT NULL DEFAULT 0,
  `InvoID` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `OperId` int NOT NULL DEFAULT 0,
  `OperName` mediumtext NULL,
  `OperStatus` int NOT NULL DEFAULT 0,
  `OperTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OwnerId` int NOT NULL DEFAULT 0,
  `OwnerTypeId` int NOT NULL DEFAULT 0,
  `PatID` int NOT NULL DEFAULT 0,
  `VipCardID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `VipReckoningCharge` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BsItemId` int NOT NULL DEFAULT 0,
  `CaseNo` mediumtext NULL,
  `ChargeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ComboId` int NOT NULL DEFAULT 0,
  `Comments` mediumtext NULL,
  `ConsumeCount` int NOT NULL DEFAULT 0,
  `IsActive` tinyint(1) NOT NULL DEFAULT 0,
  `IsDiscount` tinyint(1) NOT NULL DEFAULT 0,
  `ItemId` int NOT NULL DEFAULT 0,
  `ItemName` mediumtext NULL,
  `ItemsContant` mediumtext NULL,
  `LastChargeTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `PatID` int NOT NULL DEFAULT 0,
  `PatientClass` int NOT NULL DEFAULT 0,
  `RechargeType` int NOT NULL DEFAULT 0,
  `Status` int NOT NULL DEFAULT 0,
  `TotalCount` int NOT NULL DEFAULT 0,
  `TypeID` int NOT NULL DEFAULT 0,
  `VipCardID` int NOT NULL DEFAULT 0,
  `VipID` int NOT NULL DEFAULT 0,
  `VipLevelID` int NOT NULL DEFAULT 0,
  `Balance` double NOT NULL DEFAULT 0,
  `CurrentAddCount` int NOT NULL DEFAULT 0,
  `DiscountPrice` double NOT NULL DEFAULT 0,
  `HandleAmount1` double NOT NULL DEFAULT 0,
  `HandleAmount2` double NOT NULL DEFAULT 0,
  `Price` double NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `WestHerb` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `CanCancel` tinyint(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `YlReferralRecord` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `OperatorId` int NOT NULL DEFAULT 0,
  `OperatorTime` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `OriginaDepartmentId` int NOT NULL DEFAULT 0,
  `OriginaDoctorId` int NOT NULL DEFAULT 0,
  `OriginalHospitalidId` int NOT NULL DEFAULT 0,
  `PatId` int NOT NULL DEFAULT 0,
  `ReferralDepartmentId` int NOT NULL DEFAULT 0,
  `ReferralDoctorId` int NOT NULL DEFAULT 0,
  `ReferralHospitalId` int NOT NULL DEFAULT 0,
  `ReferralObjective` mediumtext NULL,
  `ReferralTimeBegin` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `ReferralTimeEnd` datetime NOT NULL DEFAULT '1900-01-01 00:00:00',
  `Remarks` mediumtext NULL,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `BillNoEntity` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `BillNoCode` mediumtext NULL,
  `Rule` mediumtext NULL,
  `Rreq` int NOT NULL DEFAULT 0,
  `IsRnd` int NOT NULL DEFAULT 0,
  `LastNum` bigint NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
CREATE TABLE IF NOT EXISTS `RtCourse` (
  `ID` int NOT NULL AUTO_INCREMENT,
  `IsOver` tinyint(1) NOT NULL DEFAULT 0,
  `TeacherID` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`ID`)
);
