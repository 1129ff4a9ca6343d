-- Test cruises: two sales, sale 101 with two cruises; cruise c1 has plot, 3PPNT, FIXCNT and STR strata.
INSERT INTO Sale VALUES ('s1', '101', 'Elk Creek', '06', '12', '03', NULL), ('s2', '102', 'Bear Ridge', '06', '12', '05', NULL);
INSERT INTO Cruise VALUES ('c1', 's1', '1', 'Timber Sale'), ('c2', 's1', '2', 'Recruise'), ('c3', 's2', '1', 'Timber Sale');
INSERT INTO CuttingUnit VALUES ('c1', 'U1', 'North'), ('c1', 'U2', 'South');
INSERT INTO Stratum VALUES ('c1', '01', 'Variable radius', 'PNT', 'CL', 20, 0, 0), ('c1', '02', 'Fixed plot', 'FIX', 'CL', 0, 20, 0),
    ('c1', '03', '3P point', '3PPNT', 'CL', 40, 0, 100), ('c1', '04', 'Fixed count', 'FIXCNT', 'CL', 0, 10, 0), ('c1', '05', 'Frequency', 'STR', 'CL', 0, 0, 0);
INSERT INTO CuttingUnit_Stratum VALUES ('c1', 'U1', '01'), ('c1', 'U1', '02'), ('c1', 'U1', '03'), ('c1', 'U1', '04'), ('c1', 'U1', '05'), ('c1', 'U2', '01');
INSERT INTO SampleGroup VALUES ('c1', '01', 'SG1', 0, 0, 0, 80), ('c1', '02', 'SG1', 0, 0, 0, 0), ('c1', '03', 'SG1', 0, 0, 0, 0),
    ('c1', '04', 'SG1', 0, 0, 0, 0), ('c1', '05', 'SG1', 10, 100, 0, 0);
INSERT INTO TallyPopulation VALUES ('c1', '04', 'SG1', 'DF', 'L', 'DBH', 2, 10, 2), ('c1', '04', 'SG1', 'WH', 'L', 'DBH', 4, 12, 4),
    ('c1', '05', 'SG1', 'DF', 'L', NULL, 0, 0, 0);
INSERT INTO Plot VALUES ('c1', 'U1', 1, 10, 180, NULL), ('c1', 'U1', 2, 0, 0, NULL), ('c1', 'U1', 3, 5, 90, NULL), ('c1', 'U2', 1, 0, 0, NULL);
INSERT INTO Plot_Stratum (CruiseID, CuttingUnitCode, PlotNumber, StratumCode) VALUES ('c1', 'U1', 1, '01'), ('c1', 'U1', 2, '01'),
    ('c1', 'U1', 1, '02'), ('c1', 'U1', 3, '04'), ('c1', 'U2', 1, '01');
INSERT INTO Tree (CruiseID, TreeID, CuttingUnitCode, PlotNumber, StratumCode, SampleGroupCode, SpeciesCode, LiveDead, TreeNumber, CountOrMeasure, DBH, TotalHeight)
VALUES ('c1', 't1', 'U1', 1, '01', 'SG1', 'DF', 'L', 1, 'M', 12, 80), ('c1', 't2', 'U1', 1, '01', 'SG1', 'DF', 'L', 2, 'M', 30, 110),
    ('c1', 't3', 'U1', 2, '01', 'SG1', 'WH', 'L', 1, 'M', 8, 60), ('c1', 't4', 'U1', 1, '02', 'SG1', 'DF', 'L', 3, 'M', 16, 90),
    ('c1', 't5', 'U1', 3, '04', 'SG1', 'DF', 'L', 1, NULL, 4, 0), ('c1', 't6', 'U2', 1, '01', 'SG1', 'DF', 'L', 1, 'M', 14, 70);
INSERT INTO TreeFieldSetup VALUES ('c1', '01', 'DBH', 1), ('c1', '01', 'TotalHeight', 2), ('c1', '02', 'DBH', 1);
INSERT INTO LogFieldSetup VALUES ('c1', '01', 'LogNumber', 1), ('c1', '01', 'Grade', 2);
INSERT INTO TreeAuditRule VALUES ('c1', 'r1', 'DBH', 5, 28, 'DBH out of range'), ('c1', 'r2', 'TotalHeight', NULL, 100, 'Too tall');
