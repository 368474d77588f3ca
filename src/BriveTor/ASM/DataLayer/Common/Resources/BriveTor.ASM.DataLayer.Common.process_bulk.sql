-- Moves the OS snapshot [%os_id%] that OsSnapshotLoader (061) bulk-copied into bulk_os_dir_file, bulk_os_root_key_value
-- and bulk_os_protected_root into the snapshot tables: its files (directories and names kept once), its registry values
-- (roots, keys and value names kept once) and its protected registry roots replace what the OS held before.
DELETE FROM [dbo].[snap_os_directory_filename] WHERE [os_id] = [%os_id%]
DELETE FROM [dbo].[snap_os_regroot_regkey_regvalue] WHERE [os_id] = [%os_id%]
DELETE FROM [dbo].[snap_os_protected_root] WHERE [os_id] = [%os_id%]

-- files
INSERT INTO [dbo].[snap_directory] ([path])
SELECT DISTINCT b.[directory] FROM [dbo].[bulk_os_dir_file] AS b
WHERE NOT EXISTS (SELECT * FROM [dbo].[snap_directory] AS d WHERE d.[path] = b.[directory])

INSERT INTO [dbo].[snap_directory] ([path])
SELECT DISTINCT b.[parent] FROM [dbo].[bulk_os_dir_file] AS b
WHERE b.[parent] IS NOT NULL AND NOT EXISTS (SELECT * FROM [dbo].[snap_directory] AS d WHERE d.[path] = b.[parent])

UPDATE      d
SET         d.[parent_id] = p.[directory_id]
FROM        [dbo].[snap_directory] AS d
INNER JOIN  [dbo].[bulk_os_dir_file] AS b ON b.[directory] = d.[path]
INNER JOIN  [dbo].[snap_directory] AS p ON p.[path] = b.[parent]
WHERE       d.[parent_id] IS NULL

INSERT INTO [dbo].[snap_filename] ([filename])
SELECT DISTINCT b.[filename] FROM [dbo].[bulk_os_dir_file] AS b
WHERE NOT EXISTS (SELECT * FROM [dbo].[snap_filename] AS f WHERE f.[filename] = b.[filename])

INSERT INTO [dbo].[snap_os_directory_filename] ([os_id], [directory_id], [filename_id], [size], [version], [version_num], [md5], [md5clk], [sha1], [sha1clk], [is_protected], [is_readonly])
SELECT      [%os_id%], d.[directory_id], f.[filename_id], b.[size], b.[version], b.[version_num], b.[md5], b.[md5clk], b.[sha1], b.[sha1clk], b.[is_protected], NULL
FROM        [dbo].[bulk_os_dir_file] AS b
INNER JOIN  [dbo].[snap_directory] AS d ON d.[path] = b.[directory]
INNER JOIN  [dbo].[snap_filename] AS f ON f.[filename] = b.[filename]

-- registry
INSERT INTO [dbo].[snap_regroot] ([root])
SELECT DISTINCT r.[root] FROM (SELECT [root] FROM [dbo].[bulk_os_root_key_value] UNION SELECT [root] FROM [dbo].[bulk_os_protected_root]) AS r
WHERE NOT EXISTS (SELECT * FROM [dbo].[snap_regroot] AS x WHERE x.[root] = r.[root])

INSERT INTO [dbo].[snap_regkey] ([path], [is_protected], [is_access_denied])
SELECT      k.[path], MAX(CAST(ISNULL(k.[is_protected], 0) AS INT)), MAX(CAST(ISNULL(k.[is_access_denied], 0) AS INT))
FROM        (SELECT [path], [is_protected], [is_access_denied] FROM [dbo].[bulk_os_root_key_value]
             UNION ALL SELECT [path], 1, 0 FROM [dbo].[bulk_os_protected_root]) AS k
WHERE       NOT EXISTS (SELECT * FROM [dbo].[snap_regkey] AS x WHERE x.[path] = k.[path])
GROUP BY    k.[path]

UPDATE      k
SET         k.[parent_id] = p.[regkey_id]
FROM        [dbo].[snap_regkey] AS k
INNER JOIN  [dbo].[snap_regkey] AS p ON CHARINDEX(N'\', k.[path]) > 0 AND p.[path] = LEFT(k.[path], LEN(k.[path]) - CHARINDEX(N'\', REVERSE(k.[path])))
WHERE       k.[parent_id] IS NULL

INSERT INTO [dbo].[snap_regvalue] ([value])
SELECT DISTINCT ISNULL(b.[value], N'') FROM [dbo].[bulk_os_root_key_value] AS b
WHERE NOT EXISTS (SELECT * FROM [dbo].[snap_regvalue] AS v WHERE v.[value] = ISNULL(b.[value], N''))

INSERT INTO [dbo].[snap_os_regroot_regkey_regvalue] ([os_id], [regroot_id], [regkey_id], [regvalue_id], [data], [is_access_denied], [expanded_path])
SELECT      [%os_id%], r.[regroot_id], k.[regkey_id], v.[regvalue_id], CAST(b.[data] AS NVARCHAR(MAX)), b.[is_access_denied], b.[expanded_path]
FROM        [dbo].[bulk_os_root_key_value] AS b
INNER JOIN  [dbo].[snap_regroot] AS r ON r.[root] = b.[root]
INNER JOIN  [dbo].[snap_regkey] AS k ON k.[path] = b.[path]
INNER JOIN  [dbo].[snap_regvalue] AS v ON v.[value] = ISNULL(b.[value], N'')

INSERT INTO [dbo].[snap_os_protected_root] ([os_id], [regroot_id], [regkey_id])
SELECT DISTINCT [%os_id%], r.[regroot_id], k.[regkey_id]
FROM        [dbo].[bulk_os_protected_root] AS b
INNER JOIN  [dbo].[snap_regroot] AS r ON r.[root] = b.[root]
INNER JOIN  [dbo].[snap_regkey] AS k ON k.[path] = b.[path]
