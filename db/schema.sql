-- The tables and columns that Mosques reads. Plain DDL that both Access (through OLE DB) and
-- SQLite take: INT for ids and numbers, BIT for yes/no columns, TEXT for names.
CREATE TABLE [TeblUser] ([Passwd] TEXT, [CanUpdate] BIT NOT NULL DEFAULT 0);

CREATE TABLE [tblPass] ([Qu] TEXT);

CREATE TABLE [tbl_mohafdhat] ([mh_id] INT PRIMARY KEY, [mohafdha] TEXT);

CREATE TABLE [tbl_mnatek] ([mn_id] INT PRIMARY KEY, [mh_id] INT, [mnteka] TEXT);

CREATE TABLE [tbl_Emam] ([id_e] INT PRIMARY KEY, [E_name] TEXT, [fea_e] INT, [No-dis] BIT NOT NULL DEFAULT 0, [mhfd] INT, [mntk] INT);

CREATE TABLE [tbl_Msajed] ([id_m] INT PRIMARY KEY, [msjed] TEXT, [fea_m] INT, [mhfd] INT, [mntk] INT);

CREATE TABLE [TblEmamPrevent] ([ID] INT PRIMARY KEY, [EmamID] INT, [MonthID] INT,
  [IsAllMonth] BIT NOT NULL DEFAULT 0, [Week1] BIT NOT NULL DEFAULT 0, [Week2] BIT NOT NULL DEFAULT 0,
  [Week3] BIT NOT NULL DEFAULT 0, [Week4] BIT NOT NULL DEFAULT 0, [Week5] BIT NOT NULL DEFAULT 0);

CREATE TABLE [TblEmamMasjedPrevent] ([ID] INT PRIMARY KEY, [EmamID] INT, [MasjedID] INT, [MonthID] INT,
  [IsAllYear] BIT NOT NULL DEFAULT 0, [IsAllMonth] BIT NOT NULL DEFAULT 0, [Week1] BIT NOT NULL DEFAULT 0, [Week2] BIT NOT NULL DEFAULT 0,
  [Week3] BIT NOT NULL DEFAULT 0, [Week4] BIT NOT NULL DEFAULT 0, [Week5] BIT NOT NULL DEFAULT 0);

CREATE TABLE [TblEmamMasjedFix] ([ID] INT PRIMARY KEY, [EmamID] INT, [MasjedID] INT, [MonthID] INT,
  [IsAllYear] BIT NOT NULL DEFAULT 0, [IsAllMonth] BIT NOT NULL DEFAULT 0, [Week1] BIT NOT NULL DEFAULT 0, [Week2] BIT NOT NULL DEFAULT 0,
  [Week3] BIT NOT NULL DEFAULT 0, [Week4] BIT NOT NULL DEFAULT 0, [Week5] BIT NOT NULL DEFAULT 0);
