CREATE TABLE tb1 (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    [Device Number] TEXT,
    fieldex1 INTEGER,
    [Date Time] TEXT,
    Unit INTEGER,
    BrAC REAL,
    [Test Mode] INTEGER,
    [Calibrate Date] TEXT,
    Temperature TEXT,
    GPSLOD TEXT,
    GPSLAD TEXT,
    [Field Name1] TEXT,
    [Field Name2] TEXT,
    [Field Name3] TEXT,
    [Field Name4] TEXT,
    [Field Name5] TEXT,
    [Field Name6] TEXT,
    [Field Name7] TEXT,
    [Field Name8] TEXT,
    [Field Name9] TEXT,
    [Field Name10] TEXT
);
CREATE TABLE titles (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    title1 TEXT,
    title2 TEXT,
    title3 TEXT,
    title4 TEXT,
    title5 TEXT,
    title6 TEXT,
    title7 TEXT,
    title8 TEXT,
    title9 TEXT,
    title10 TEXT,
    hideIndex TEXT,
    devID TEXT
);
INSERT INTO titles (id) VALUES (1);
