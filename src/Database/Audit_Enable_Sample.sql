-- Sample audit set-up for tests, written for this project: makes audit module 'ITEM' active for one
-- base table, main.demo_item. Run it after Tordarix_PG.sql, as the application user:
--   psql -v ON_ERROR_STOP=1 -h 127.0.0.1 -U tordarix -d tordarix -f Audit_Enable_Sample.sql
-- The next HOAutoUpdateDataAccess.SyncNewAuditTablesWithBaseTables() (step 4: a table listed under
-- an active module but not yet active) then creates main.aud2_demo_item, its indexes, the trigger
-- function t_demo_item_aud2$demo_item(), the trigger t_demo_item_aud2 and the view v_aud2_demo_item,
-- and records the table in AUD2_ACTIVE_TABLE / AUD2_ACTIVE_TAB_COL.
-- TRIGGER_TEMPLATE 'AuditTriggerTemplateAllColumnsNew' takes the all-columns template; NULL takes the
-- delete-insert one (which needs HEADER_KEY). Both need UNIQUE_INDEX_COLUMNS.
-- The updater itself calls the sync after database updates only from DB version 12.17.2 on, and only
-- when AUD_ACTIVE_TABLE or AUD2_ACTIVE_TABLE has rows or an ADMOU row has a CINNO.

CREATE TABLE main.demo_item
(
    item_id      integer PRIMARY KEY,
    item_name    varchar(100),
    price        numeric(12,2),
    last_changed timestamp
);
INSERT INTO main.demo_item (item_id, item_name, price, last_changed) VALUES (1, 'Sample item', 10.50, now());

INSERT INTO main.aud2_module (shortcode, name, ismandatory) VALUES ('ITEM', 'Item Master', 'N');
INSERT INTO main.aud2_active_module (shortcode) VALUES ('ITEM');
INSERT INTO main.aud2_table (module_shortcode, table_name, table_short_name, unique_index_columns, trigger_template,
                             header_key, audit_view_script)
VALUES ('ITEM', 'DEMO_ITEM', 'DEMO_ITEM', 'ITEM_ID', 'AuditTriggerTemplateAllColumnsNew', 'ITEM_ID',
        'CREATE VIEW V_AUD2_DEMO_ITEM AS SELECT * FROM AUD2_DEMO_ITEM');
-- A change of last_changed alone is not audited.
INSERT INTO main.aud2_tab_col (module_shortcode, table_name, exclude_update_of_column) VALUES ('ITEM', 'DEMO_ITEM', 'LAST_CHANGED');
