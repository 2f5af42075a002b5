-- Stand-in for the ERP's database behind Import Cost Centre (the ERP's server can't be had here):
-- just the tables and columns that CostCenterFunc.importCostCentre's SQL reads, in PostgreSQL.
-- syscom names the companies; gjc_class_type holds each company's cost centre groups and
-- gjcclass the classes within them.

CREATE TABLE syscom (
    com_code         varchar(10)  NOT NULL PRIMARY KEY,
    name             varchar(100) NOT NULL
);

CREATE TABLE gjc_class_type (
    com_code         varchar(10)  NOT NULL REFERENCES syscom (com_code),
    type_code        varchar(10)  NOT NULL,
    type_description varchar(100) NOT NULL,
    PRIMARY KEY (com_code, type_code)
);

CREATE TABLE gjcclass (
    com_code         varchar(10)  NOT NULL,
    class_code       varchar(20)  NOT NULL,
    class_name       varchar(100) NOT NULL,
    type_code        varchar(10)  NOT NULL,
    cost_type        varchar(20),
    PRIMARY KEY (com_code, class_code),
    FOREIGN KEY (com_code, type_code) REFERENCES gjc_class_type (com_code, type_code)
);
