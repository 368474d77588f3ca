-- IE_AX_EXTERNAL_001: the ActiveX controls the captured pages download from elsewhere: objects with a classid and a
-- codebase (the page, its path, the class id and the codebase it is expected from).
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
tags AS (
    SELECT c.application_id, c.long_filename, c.target_path, '{' + UPPER(SUBSTRING(c.body, c.pos + 6, 36)) + '}' AS clsid,
           SUBSTRING(c.body, b.tag_start, CHARINDEX('>', c.body + '>', c.pos) - b.tag_start + 1) + ' ' AS tag
    FROM classids c
    CROSS APPLY (SELECT c.pos - CHARINDEX('<', REVERSE(LEFT(c.body, c.pos))) + 1 AS tag_start) b
)
SELECT DISTINCT application_id, long_filename AS filename, target_path AS Path, clsid AS ClassId,
       SUBSTRING(tag, CHARINDEX('codebase="', tag) + 10,
                 CHARINDEX('"', tag + '"', CHARINDEX('codebase="', tag) + 10) - CHARINDEX('codebase="', tag) - 10) AS Expected
FROM tags
WHERE CHARINDEX('codebase="', tag) > 0
ORDER BY application_id
OPTION (MAXRECURSION 0);
