-- HO database stand-in (Oracle): the HO tables and views the program reads, and the Oracle built-ins
-- PostgreSQL lacks. Run by stubs/setup.sql in the database ho as its owner; rows come from the user.
CREATE SCHEMA IF NOT EXISTS gateway;
CREATE SCHEMA IF NOT EXISTS dbms_crypto;
CREATE SCHEMA IF NOT EXISTS utl_raw;

CREATE OR REPLACE VIEW v$version AS SELECT 'HO Database stand-in on ' || version() AS banner;
CREATE OR REPLACE FUNCTION nvl(value anyelement, fallback anyelement) RETURNS anyelement LANGUAGE sql
    AS 'SELECT coalesce(value, fallback)';
-- typ 2 is MD5
CREATE OR REPLACE FUNCTION dbms_crypto.hash(src bytea, typ int) RETURNS bytea LANGUAGE sql
    AS $$SELECT CASE typ WHEN 2 THEN decode(md5(src), 'hex') END$$;
CREATE OR REPLACE FUNCTION utl_raw.cast_to_raw(c text) RETURNS bytea LANGUAGE sql AS $$SELECT convert_to(c, 'UTF8')$$;
CREATE OR REPLACE FUNCTION to_char(value numeric) RETURNS text LANGUAGE sql AS 'SELECT value::text';

CREATE TABLE IF NOT EXISTS gateway.packdef (db_version varchar(20), cp varchar(20));
CREATE TABLE IF NOT EXISTS admsite (code bigint PRIMARY KEY, name varchar(100), shrtname varchar(30),
    psite_initial varchar(50), psite_ispublished char(1), ispos char(1));
CREATE TABLE IF NOT EXISTS dxreceive (id int PRIMARY KEY, lastmodifiedon timestamp, webdxid int, signature bytea,
    sendercuid varchar(50));
CREATE TABLE IF NOT EXISTS dxsend (id int PRIMARY KEY, lastmodifiedon timestamp, webdxid int, signature bytea,
    receivercuid varchar(50));
CREATE TABLE IF NOT EXISTS psite_webdb_configuration (effectivedate timestamp, hostname varchar(100),
    username varchar(50), password varchar(50), database varchar(50));
CREATE TABLE IF NOT EXISTS site_stock (site_code bigint, enttype varchar(50), qty numeric(12, 3));
CREATE OR REPLACE VIEW v_stock_validation AS
    SELECT site_code, enttype, sum(qty) AS qty FROM site_stock GROUP BY site_code, enttype;
