-- CalbeRo 数据库结构（SQLite）：sqlite3 CalbeRo.db < src/CalbeRo.sql
CREATE TABLE op_other (
    BSNO nvarchar(50) NOT NULL PRIMARY KEY,
    CUSTNO nvarchar(50),
    BSSOURCE nvarchar(50),
    OPLB nvarchar(50),
    OPLBNAME nvarchar(50),
    BSSTATUS bit NOT NULL,
    FEESTATUS bit NOT NULL,
    MBLNO nvarchar(50),
    orderno nvarchar(50),
    ISVOU bit NOT NULL,
    BSDATE datetime NOT NULL,
    ACCDATE nvarchar(20),
    ETD datetime NOT NULL,
    CUSTOMERNAME nvarchar(100),
    REMARK nvarchar(500),
    SALECORPID nvarchar(50)
);

CREATE TABLE ch_fee (
    GID nvarchar(50) NOT NULL PRIMARY KEY,
    BSNO nvarchar(50),
    ENTERDATE datetime NOT NULL,
    CUSTOMERNAME nvarchar(100),
    REMARK nvarchar(500),
    FEENAME nvarchar(100),
    FEETYPE int,
    UNITPRICE decimal(18,4),
    QUANTITY decimal(18,4),
    NOTAXAMOUNT decimal(18,4),
    TAXRATE decimal(18,4),
    TAX decimal(18,4),
    AMOUNT decimal(18,4)
);

CREATE TABLE info_client (
    SHORTNAME nvarchar(100) NOT NULL PRIMARY KEY,
    DESCRIPTION nvarchar(200)
);

CREATE TABLE company (
    GID nvarchar(50) NOT NULL PRIMARY KEY,
    CODENAME nvarchar(50)
);

CREATE TABLE code_fee (
    NAME nvarchar(100) NOT NULL PRIMARY KEY
);
