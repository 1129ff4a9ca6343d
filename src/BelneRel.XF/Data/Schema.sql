-- BelneRel database and cruise file (.crz3) schema: only the tables and columns the app uses.
CREATE TABLE Sale (
    SaleID TEXT PRIMARY KEY,
    SaleNumber TEXT NOT NULL,
    Name TEXT,
    Region TEXT,
    Forest TEXT,
    District TEXT,
    Remarks TEXT
);

CREATE TABLE Cruise (
    CruiseID TEXT PRIMARY KEY,
    SaleID TEXT NOT NULL,
    CruiseNumber TEXT NOT NULL,
    Purpose TEXT
);

CREATE TABLE CuttingUnit (
    CruiseID TEXT NOT NULL,
    CuttingUnitCode TEXT NOT NULL,
    Description TEXT,
    PRIMARY KEY (CruiseID, CuttingUnitCode)
);

CREATE TABLE Stratum (
    CruiseID TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    Description TEXT,
    Method TEXT,
    YieldComponent TEXT,
    BasalAreaFactor REAL DEFAULT 0,
    FixedPlotSize REAL DEFAULT 0,
    KZ3PPNT INTEGER DEFAULT 0,
    PRIMARY KEY (CruiseID, StratumCode)
);

CREATE TABLE CuttingUnit_Stratum (
    CruiseID TEXT NOT NULL,
    CuttingUnitCode TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    PRIMARY KEY (CruiseID, CuttingUnitCode, StratumCode)
);

CREATE TABLE SampleGroup (
    CruiseID TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    SampleGroupCode TEXT NOT NULL,
    SamplingFrequency INTEGER DEFAULT 0,
    InsuranceFrequency INTEGER DEFAULT 0,
    KZ INTEGER DEFAULT 0,
    BigBAF REAL DEFAULT 0,
    PRIMARY KEY (CruiseID, StratumCode, SampleGroupCode)
);

CREATE TABLE TallyPopulation (
    CruiseID TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    SampleGroupCode TEXT NOT NULL,
    SpeciesCode TEXT,
    LiveDead TEXT,
    FixCNTField TEXT,
    Min REAL DEFAULT 0,
    Max REAL DEFAULT 0,
    Interval REAL DEFAULT 0
);

CREATE TABLE Plot (
    CruiseID TEXT NOT NULL,
    CuttingUnitCode TEXT NOT NULL,
    PlotNumber INTEGER NOT NULL,
    Slope REAL DEFAULT 0,
    Aspect REAL DEFAULT 0,
    Remarks TEXT,
    PRIMARY KEY (CruiseID, CuttingUnitCode, PlotNumber)
);

CREATE TABLE Plot_Stratum (
    CruiseID TEXT NOT NULL,
    CuttingUnitCode TEXT NOT NULL,
    PlotNumber INTEGER NOT NULL,
    StratumCode TEXT NOT NULL,
    IsEmpty INTEGER DEFAULT 0,
    KPI INTEGER DEFAULT 0,
    ThreePRandomValue INTEGER DEFAULT 0,
    CountOrMeasure TEXT,
    TreeCount INTEGER DEFAULT 0,
    AverageHeight REAL DEFAULT 0,
    PRIMARY KEY (CruiseID, CuttingUnitCode, PlotNumber, StratumCode)
);

CREATE TABLE Tree (
    CruiseID TEXT NOT NULL,
    TreeID TEXT PRIMARY KEY,
    CuttingUnitCode TEXT NOT NULL,
    PlotNumber INTEGER,
    StratumCode TEXT NOT NULL,
    SampleGroupCode TEXT,
    SpeciesCode TEXT,
    LiveDead TEXT,
    TreeNumber INTEGER NOT NULL,
    CountOrMeasure TEXT,
    TreeCount INTEGER DEFAULT 1,
    DBH REAL DEFAULT 0,
    DRC REAL DEFAULT 0,
    TotalHeight REAL DEFAULT 0,
    MerchHeightPrimary REAL DEFAULT 0,
    UpperStemHeight REAL DEFAULT 0,
    Grade TEXT,
    Remarks TEXT
);

-- the fields a stratum's tree and log field setups choose from
CREATE TABLE TreeField (Field TEXT PRIMARY KEY);
INSERT INTO TreeField VALUES ('SpeciesCode'), ('LiveDead'), ('CountOrMeasure'), ('TreeCount'), ('DBH'), ('DRC'),
    ('TotalHeight'), ('MerchHeightPrimary'), ('UpperStemHeight'), ('Grade'), ('Remarks');

CREATE TABLE LogField (Field TEXT PRIMARY KEY);
INSERT INTO LogField VALUES ('LogNumber'), ('Grade'), ('SeenDefect'), ('PercentRecoverable'), ('Length'),
    ('SmallEndDiameter'), ('LargeEndDiameter');

CREATE TABLE TreeFieldSetup (
    CruiseID TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    Field TEXT NOT NULL,
    FieldOrder INTEGER DEFAULT 0,
    PRIMARY KEY (CruiseID, StratumCode, Field)
);

CREATE TABLE LogFieldSetup (
    CruiseID TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    Field TEXT NOT NULL,
    FieldOrder INTEGER DEFAULT 0,
    PRIMARY KEY (CruiseID, StratumCode, Field)
);

CREATE TABLE TreeAuditRule (
    CruiseID TEXT NOT NULL,
    TreeAuditRuleID TEXT PRIMARY KEY,
    Field TEXT NOT NULL,
    Min REAL,
    Max REAL,
    Description TEXT
);

CREATE TABLE TreeAuditResolution (
    CruiseID TEXT NOT NULL,
    TreeID TEXT NOT NULL,
    TreeAuditRuleID TEXT NOT NULL,
    Resolution TEXT,
    Initials TEXT,
    PRIMARY KEY (TreeID, TreeAuditRuleID)
);

CREATE TABLE TallyLedger (
    CruiseID TEXT NOT NULL,
    TallyLedgerID TEXT PRIMARY KEY,
    CuttingUnitCode TEXT NOT NULL,
    StratumCode TEXT NOT NULL,
    SampleGroupCode TEXT NOT NULL,
    SpeciesCode TEXT,
    LiveDead TEXT,
    TreeCount INTEGER DEFAULT 0,
    KPI INTEGER DEFAULT 0,
    Reason TEXT,
    Initials TEXT,
    Remarks TEXT
);

-- a tree's value outside an audit rule's Min..Max is a warning; a resolution suppresses it
CREATE VIEW TreeError AS
SELECT CruiseID, TreeID, TreeAuditRuleID, Field, 'W' AS Level, Message, IsResolved, Resolution, Initials
FROM (SELECT t.CruiseID, t.TreeID, r.TreeAuditRuleID, r.Field, r.Min, r.Max, r.Description AS Message,
        res.TreeID IS NOT NULL AS IsResolved, res.Resolution, res.Initials,
        CASE r.Field WHEN 'DBH' THEN t.DBH WHEN 'DRC' THEN t.DRC WHEN 'TotalHeight' THEN t.TotalHeight
            WHEN 'MerchHeightPrimary' THEN t.MerchHeightPrimary WHEN 'UpperStemHeight' THEN t.UpperStemHeight
            WHEN 'TreeCount' THEN t.TreeCount END AS Value
    FROM Tree AS t
    JOIN TreeAuditRule AS r ON r.CruiseID = t.CruiseID
    LEFT JOIN TreeAuditResolution AS res ON res.TreeID = t.TreeID AND res.TreeAuditRuleID = r.TreeAuditRuleID)
WHERE Value < Min OR Value > Max;
