-- Database.TestServerPermissions, on master: three result sets. The server's version; the database {DBNAME}, if it exists
-- (compatibility level, collation, user access, read-only, state, recovery model); the login {LOGIN} and whether it is
-- in the sysadmin, dbcreator, bulkadmin and securityadmin server roles (1 or 0).
SELECT CAST(SERVERPROPERTY('ProductVersion') AS NVARCHAR(128)) AS [product_version]

SELECT [compatibility_level], [collation_name], [user_access_desc], [is_read_only], [state_desc], [recovery_model_desc]
FROM [sys].[databases]
WHERE [name] = N'{DBNAME}'

SELECT N'{LOGIN}' AS [login],
       ISNULL(IS_SRVROLEMEMBER(N'sysadmin', N'{LOGIN}'), 0) AS [is_sysadmin],
       ISNULL(IS_SRVROLEMEMBER(N'dbcreator', N'{LOGIN}'), 0) AS [is_dbcreator],
       ISNULL(IS_SRVROLEMEMBER(N'bulkadmin', N'{LOGIN}'), 0) AS [is_bulkadmin],
       ISNULL(IS_SRVROLEMEMBER(N'securityadmin', N'{LOGIN}'), 0) AS [is_securityadmin]
