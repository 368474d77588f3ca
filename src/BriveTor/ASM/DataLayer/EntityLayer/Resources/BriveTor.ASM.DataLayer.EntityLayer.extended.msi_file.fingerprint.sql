-- The files an application installs, as its fingerprint takes them (in path order): path, size, hash, internal name,
-- timestamp, file and product version strings, file and product version numbers (from the file information of the same
-- hash and size, where there is one).
SELECT      ISNULL(mf.[target_path], N'') + N'\' + ISNULL(mf.[long_filename], mf.[filename]) AS [path],
            CAST(ISNULL(mf.[filesize], 0) AS BIGINT) AS [size], mf.[file_hash] AS [hash],
            vs.[internal_name], fi.[modified] AS [timestamp], vs.[file_version] AS [file_version_string],
            vs.[product_version] AS [product_version_string], vn.[file_version] AS [file_version_number],
            vn.[product_version] AS [product_version_number]
FROM        [dbo].[msi_file] AS mf
OUTER APPLY (SELECT TOP 1 i.[fileinfo_id], i.[modified] FROM [dbo].[asm_fileinfo] AS i
             WHERE i.[hash] = mf.[file_hash] AND i.[size] = mf.[filesize] ORDER BY i.[fileinfo_id]) AS fi
OUTER APPLY (SELECT TOP 1 s.[internal_name], s.[file_version], s.[product_version] FROM [dbo].[asm_fileinfo_version_strings] AS s
             WHERE s.[fileinfo_id] = fi.[fileinfo_id] ORDER BY s.[fileinfo_version_strings_id]) AS vs
OUTER APPLY (SELECT TOP 1 n.[file_version], n.[product_version] FROM [dbo].[asm_fileinfo_version_numbers] AS n
             WHERE n.[fileinfo_id] = fi.[fileinfo_id] ORDER BY n.[fileinfo_version_numbers_id]) AS vn
WHERE       1 = 1
{APPLICATION_ID}{FILE_NAME_CLAUSE}{VERSION_CLAUSE}
ORDER BY    [path]
