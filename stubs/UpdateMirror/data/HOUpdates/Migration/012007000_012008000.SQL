-- Migration patch of the stand-in update mirror (written for this project): takes a 12.7.0 database to
-- 12.8.0. It records the update and sets the database version, as every update script must.
INSERT INTO Gateway.Patch_History (Patch_Version, Status) VALUES ('012008000', 1);
UPDATE Gateway.Packdef SET DB_Version = '12.8.0';
