-- Database update 12.11.0 of the stand-in update mirror (written for this project): the first release of
-- a new CP. Records the update and sets the database version and CP, as every update script must.
INSERT INTO Gateway.Patch_History (Patch_Version, Status) VALUES ('012011000', 1);
UPDATE Gateway.Packdef SET DB_Version = '12.11.0', CP = '20240101';
