-- IE_AX_CLIENT_MISSING_001: the ActiveX controls the captured files create that the application does not register
-- (msi_class): the file, its path, the class id and the pages that use the file, as <urls><url address="page
-- path"><script name="file"/></url></urls> (iemodule_page_refcache, and the file itself).
WITH pages AS (
    SELECT f.application_id, f.file_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
),
classids AS (
    SELECT application_id, file_id, long_filename, target_path, body, CHARINDEX('clsid:', body) AS pos
    FROM pages
    WHERE CHARINDEX('clsid:', body) > 0
    UNION ALL
    SELECT application_id, file_id, long_filename, target_path, body, CHARINDEX('clsid:', body, pos + 6)
    FROM classids
    WHERE CHARINDEX('clsid:', body, pos + 6) > 0
),
rc AS (
    SELECT DISTINCT application_id AS app_id, file_id, long_filename AS web_filename, target_path AS path,
           '{' + UPPER(SUBSTRING(body, pos + 6, 36)) + '}' AS clsid
    FROM classids
)
SELECT rc.app_id, rc.web_filename AS long_filename, rc.path AS target_path, rc.clsid,
       CAST(ISNULL((SELECT u.address AS [@address], (SELECT rc.web_filename AS [@name] FOR XML PATH('script'), TYPE)
                    FROM (SELECT rc.path AS address
                          UNION
                          SELECT pf.target_path
                          FROM [dbo].[iemodule_page_refcache] ref
                          INNER JOIN [dbo].[msi_file] pf ON pf.file_id = ref.file_id
                          WHERE ref.reference_file_id = rc.file_id) u
                    FOR XML PATH('url'), ROOT('urls'), TYPE), '<urls/>') AS nvarchar(max)) AS pages
FROM rc
WHERE rc.clsid NOT IN (SELECT UPPER(c.clsid) FROM [dbo].[msi_class] c WHERE c.application_id = rc.app_id)
ORDER BY rc.app_id
OPTION (MAXRECURSION 0);
