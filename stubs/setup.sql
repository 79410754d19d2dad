-- Prepares PostgreSQL for the stand-ins; run as postgres by stubs/services.sh at every start.
-- Roles: ho (the HO database's user) and sa (the SQL Server stand-in's administrator login).
SELECT 'CREATE ROLE ho LOGIN PASSWORD ''ho''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'ho')\gexec
SELECT 'CREATE ROLE sa SUPERUSER LOGIN PASSWORD ''Recovery1''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'sa')\gexec

-- The T-SQL built-ins that PostgreSQL lacks, in template1 so that every database created later has them.
\connect template1
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql AS 'SELECT LOCALTIMESTAMP';
CREATE OR REPLACE FUNCTION hashbytes(algorithm text, input text) RETURNS bytea LANGUAGE sql
    AS $$SELECT CASE upper(algorithm) WHEN 'MD5' THEN decode(md5(input), 'hex') END$$;
CREATE OR REPLACE FUNCTION str(value numeric) RETURNS text LANGUAGE sql AS 'SELECT lpad(round(value)::text, 10)';
CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text LANGUAGE sql AS 'SELECT a || b';
DO $$BEGIN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
EXCEPTION WHEN duplicate_function THEN NULL;
END$$;

SELECT 'CREATE DATABASE ho OWNER ho' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'ho')\gexec
SELECT 'CREATE DATABASE webdb OWNER sa' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'webdb')\gexec

-- The web DB that psite_webdb_configuration names: its DataExchange table.
\connect webdb
SET ROLE sa;
CREATE TABLE IF NOT EXISTS DataExchange (Id serial PRIMARY KEY, DxSendId int, DxReceiveId int, Signature bytea);

\connect ho
SET ROLE ho;
\ir ho_schema.sql
