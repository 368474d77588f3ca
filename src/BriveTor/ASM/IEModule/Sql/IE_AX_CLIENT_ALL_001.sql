-- IE_AX_CLIENT_ALL_001 (and FF_AX_1, ActiveX controls Firefox does not run): every ActiveX control the captured
-- pages create (an object's classid): the page, its path and the control's class id.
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
SELECT app_id, web_filename AS filename, path AS Path, clsid AS ClassId
FROM rc
ORDER BY app_id
OPTION (MAXRECURSION 0);
