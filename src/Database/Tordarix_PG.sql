-- Head-office database schema for HOAutoUpdate2_PG, written for this project: only the schemas,
-- tables, columns and procedures that the updater's SQL names, with one sample installation.
-- Load it into an empty database owned by the application user, as that user:
--   psql -v ON_ERROR_STOP=1 -h 127.0.0.1 -U tordarix -d tordarix -f Tordarix_PG.sql
-- Audit is inactive (all audit metadata empty); Audit_Enable_Sample.sql makes one module active.

CREATE SCHEMA gateway;
CREATE SCHEMA main;

-- Unqualified names used by the updater (ADMSITE, AUD2_*, DBUpdateStatus, ...) resolve to main;
-- the audit sync reads base tables from schema main and creates its audit tables there.
DO $$
BEGIN
    EXECUTE format('ALTER DATABASE %I SET search_path = main, public', current_database());
END
$$;
SET search_path = main, public;

-- Installation: versions, lock and version enforcement.
CREATE TABLE gateway.packdef
(
    db_version                varchar(20),
    sw_version                varchar(20),
    cp                        varchar(8),
    webcp                     varchar(8),
    versionupdated            integer,
    sw_serial                 varchar(50),
    sw_licensedata            text,
    sw_installdate            timestamp,
    locked                    char(1),
    application               varchar(50),
    reason                    varchar(200),
    enforcedversion           varchar(20),
    enforcementbufferduration integer,
    versionenforcementremarks varchar(500)
);

-- One row per database update; the update script inserts it, the updater sets Status 0 on failure.
CREATE TABLE gateway.patch_history
(
    patch_version varchar(20),
    status        integer
);

CREATE TABLE gateway.versionenforcementhistory
(
    enforcedversion   varchar(20),
    versionenforcedat timestamp,
    enforcedby        varchar(50)
);

-- Records an enforced POS version and makes it the installation's current one.
CREATE PROCEDURE main.p_updateversionenforcementinfo(p_enforcedversion varchar, p_enforcedat timestamptz,
                                                     p_enforcedby varchar, p_bufferdays integer, p_remarks varchar)
LANGUAGE plpgsql
AS $$
BEGIN
    INSERT INTO gateway.versionenforcementhistory (enforcedversion, versionenforcedat, enforcedby)
    VALUES (p_enforcedversion, p_enforcedat, p_enforcedby);
    UPDATE gateway.packdef
       SET enforcedversion = p_enforcedversion,
           enforcementbufferduration = p_bufferdays,
           versionenforcementremarks = p_remarks;
END
$$;

-- Set to 1 by a custom patch script that ran through; the updater resets it to 0 first.
CREATE TABLE main.dbupdatestatus
(
    updstatus integer
);

CREATE TABLE main.admcmp
(
    cmpname varchar(100)
);

-- DATASYNCMODE 'A' marks a store in live sync.
CREATE TABLE main.admsite
(
    datasyncmode char(1)
);

-- An organisation unit with a CINNO makes the mandatory audit modules required.
CREATE TABLE main.admou
(
    cinno varchar(50)
);

-- Audit metadata, old model.
CREATE TABLE main.aud_active_module
(
    shortcode     varchar(50),
    new_shortcode varchar(50)
);

CREATE TABLE main.aud_active_table
(
    module_shortcode varchar(50),
    table_name       varchar(128)
);

-- Audit metadata, AUD2 model.
CREATE TABLE main.aud2_module
(
    shortcode   varchar(50),
    name        varchar(200),
    ismandatory char(1)
);

CREATE TABLE main.aud2_active_module
(
    shortcode varchar(50)
);

-- UNIQUE_INDEX_COLUMNS and HEADER_KEY are '#'-separated column lists; TRIGGER_TEMPLATE
-- 'AuditTriggerTemplateAllColumnsNew' picks the all-columns trigger, anything else the
-- delete-insert one; AUDIT_VIEW_SCRIPT creates V_AUD2_<table>.
CREATE TABLE main.aud2_table
(
    module_shortcode     varchar(50),
    table_name           varchar(128),
    table_short_name     varchar(30),
    unique_index_columns varchar(500),
    trigger_template     varchar(100),
    header_key           varchar(500),
    audit_view_script    text
);

CREATE TABLE main.aud2_active_table
(
    module_shortcode varchar(50),
    table_name       varchar(128)
);

-- Columns whose change alone does not make an update audited.
CREATE TABLE main.aud2_tab_col
(
    module_shortcode         varchar(50),
    table_name               varchar(128),
    exclude_update_of_column varchar(128)
);

CREATE TABLE main.aud2_active_tab_col
(
    module_shortcode         varchar(50),
    table_name               varchar(128),
    exclude_update_of_column varchar(128)
);

-- Base tables whose structure changed since their audit table was made.
CREATE TABLE main.aud2_table_ddl_log
(
    object_name varchar(128)
);

-- The audit columns that lead every AUD2_<table> (made as aud2_dual joined with the base table);
-- the trigger functions fill them. It holds one row, all null.
CREATE TABLE main.aud2_dual
(
    transaction_id    bigint,
    action_subtype    char(1),
    audit_module      varchar(50),
    audit_module_name varchar(200),
    audit_user        varchar(128),
    audit_time        timestamp,
    header_key        varchar(500)
);
INSERT INTO main.aud2_dual DEFAULT VALUES;

-- Sample installation: 12.8.0, no licence data, no store in live sync, audit inactive.
INSERT INTO gateway.packdef (db_version, sw_version, cp, webcp, versionupdated, sw_serial, sw_licensedata,
                             locked, application, reason)
VALUES ('12.8.0', '12.8.0', '20230101', '20230101', 0, 'HO-0001', NULL, 'N', '', '');
INSERT INTO main.dbupdatestatus (updstatus) VALUES (0);
INSERT INTO main.admcmp (cmpname) VALUES ('Sample Retail Ltd');
INSERT INTO main.admsite (datasyncmode) VALUES ('M'), ('M');
INSERT INTO main.admou (cinno) VALUES (NULL);
