-- Database.CreateFingerprints ("Creating fingerprints" / "Upgrading fingerprints"): each application held (it has an
-- application identity, asm_sticky_application) that has no fingerprint gets one, as Fingerprint.CreateFingerprint and
-- PersistFingerprint make them: its product (name, manufacturer, version, product and package codes), the files it
-- installs (path, size, hash) and the registry values it writes (root\key\name, value), shared with other fingerprints
-- where path, size and hash (or path and value) are the same.
DECLARE @new TABLE ([application_id] INT, [sticky_application_id] INT, [product_id] INT, [fingerprint_id] INT)

INSERT INTO @new ([application_id], [sticky_application_id])
SELECT a.[application_id], MIN(s.[sticky_application_id])
FROM [dbo].[asm_application] a
INNER JOIN [dbo].[asm_sticky_application] s ON s.[application_id] = a.[application_id]
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[fin_fingerprint] f WHERE f.[application_id] = a.[application_id])
GROUP BY a.[application_id]

DECLARE @application_id INT, @product_id INT
DECLARE apps CURSOR LOCAL FAST_FORWARD FOR SELECT [application_id] FROM @new
OPEN apps
FETCH NEXT FROM apps INTO @application_id
WHILE @@FETCH_STATUS = 0
BEGIN
    INSERT INTO [dbo].[fin_product] ([name], [manufacturer], [language], [version], [product_code], [package_code], [version_string])
    SELECT [product_name], [manufacturer], 0, [version_number], [product_code], [package_code], [version]
    FROM [dbo].[asm_application] WHERE [application_id] = @application_id
    SET @product_id = SCOPE_IDENTITY()
    UPDATE @new SET [product_id] = @product_id WHERE [application_id] = @application_id
    FETCH NEXT FROM apps INTO @application_id
END
CLOSE apps
DEALLOCATE apps

-- the files and registry values of the new fingerprints
SELECT DISTINCT mf.[application_id],
       ISNULL(mf.[target_path], N'') + N'\' + ISNULL(mf.[long_filename], mf.[filename]) AS [path],
       CAST(ISNULL(mf.[filesize], 0) AS BIGINT) AS [size], mf.[file_hash] AS [hash]
INTO #files
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN (SELECT [application_id] FROM @new)

SELECT DISTINCT r.[application_id],
       CAST(CASE r.[root] WHEN 0 THEN N'HKCR' WHEN 1 THEN N'HKCU' WHEN 2 THEN N'HKLM' WHEN 3 THEN N'HKU' ELSE N'HKLMU' END
            + N'\' + ISNULL(r.[key], N'') + N'\' + ISNULL(r.[name], N'') AS NVARCHAR(512)) AS [path],
       CAST(ISNULL(r.[value_resolved], ISNULL(r.[value], N'')) AS NVARCHAR(512)) AS [value]
INTO #regkeys
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN (SELECT [application_id] FROM @new)

INSERT INTO [dbo].[fin_fingerprint] ([product_id], [files], [regkeys], [application_id], [sticky_application_id])
SELECT n.[product_id],
       (SELECT COUNT(*) FROM #files x WHERE x.[application_id] = n.[application_id]),
       (SELECT COUNT(*) FROM #regkeys x WHERE x.[application_id] = n.[application_id]),
       n.[application_id], n.[sticky_application_id]
FROM @new n

UPDATE n SET n.[fingerprint_id] = f.[fingerprint_id]
FROM @new n INNER JOIN [dbo].[fin_fingerprint] f ON f.[application_id] = n.[application_id] AND f.[product_id] = n.[product_id]

INSERT INTO [dbo].[fin_file] ([path], [size], [hash])
SELECT DISTINCT x.[path], x.[size], x.[hash] FROM #files x
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[fin_file] f
                  WHERE f.[path] = x.[path] AND f.[size] = x.[size] AND (f.[hash] = x.[hash] OR (f.[hash] IS NULL AND x.[hash] IS NULL)))

INSERT INTO [dbo].[fin_fingerprint_file] ([fingerprint_id], [file_id])
SELECT n.[fingerprint_id], MIN(f.[file_id])
FROM #files x
INNER JOIN @new n ON n.[application_id] = x.[application_id]
INNER JOIN [dbo].[fin_file] f ON f.[path] = x.[path] AND f.[size] = x.[size] AND (f.[hash] = x.[hash] OR (f.[hash] IS NULL AND x.[hash] IS NULL))
GROUP BY n.[fingerprint_id], x.[path], x.[size], x.[hash]

INSERT INTO [dbo].[fin_regkey] ([path], [value])
SELECT DISTINCT x.[path], x.[value] FROM #regkeys x
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[fin_regkey] k WHERE k.[path] = x.[path] AND k.[value] = x.[value])

INSERT INTO [dbo].[fin_fingerprint_regkey] ([fingerprint_id], [regkey_id])
SELECT n.[fingerprint_id], MIN(k.[regkey_id])
FROM #regkeys x
INNER JOIN @new n ON n.[application_id] = x.[application_id]
INNER JOIN [dbo].[fin_regkey] k ON k.[path] = x.[path] AND k.[value] = x.[value]
GROUP BY n.[fingerprint_id], x.[path], x.[value]

DROP TABLE #files
DROP TABLE #regkeys
