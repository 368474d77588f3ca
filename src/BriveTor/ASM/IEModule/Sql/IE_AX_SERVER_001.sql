-- IE_AX_SERVER_001: the COM objects the captured server pages create (Server.CreateObject("ProgId")), which must be
-- registered on the web server: the page, its path, the class (the application's class for the ProgId, else the
-- ProgId) and where it is expected.
WITH pages AS (
    SELECT f.application_id, f.file_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
),
creates AS (
    SELECT application_id, long_filename, target_path, body, CHARINDEX('Server.CreateObject("', body) AS pos
    FROM pages
    WHERE CHARINDEX('Server.CreateObject("', body) > 0
    UNION ALL
    SELECT application_id, long_filename, target_path, body, CHARINDEX('Server.CreateObject("', body, pos + 21)
    FROM creates
    WHERE CHARINDEX('Server.CreateObject("', body, pos + 21) > 0
),
progids AS (
    SELECT DISTINCT application_id, long_filename, target_path,
           SUBSTRING(body, pos + 21, CHARINDEX('"', body + '"', pos + 21) - pos - 21) AS progid
    FROM creates
)
SELECT p.application_id, p.long_filename AS filename, p.target_path AS Path, COALESCE(MIN(pi.class_), p.progid) AS ClassId,
       'Registered on the web server' AS Expected
FROM progids p
LEFT JOIN [dbo].[msi_progid] pi ON pi.application_id = p.application_id AND pi.progid = p.progid
GROUP BY p.application_id, p.long_filename, p.target_path, p.progid
ORDER BY p.application_id
OPTION (MAXRECURSION 0);
