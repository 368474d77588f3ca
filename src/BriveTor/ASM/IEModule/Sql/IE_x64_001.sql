-- IE_x64_001 (and FF_x64_001): classes the captured pages create (an object's classid) that the application provides
-- in a 64-bit file (its class's component key file, asm_pe_header.is64), which a 32-bit browser cannot load.
WITH pages AS (
    SELECT f.application_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
),
classids AS (
    SELECT application_id, long_filename, target_path, body, CHARINDEX('clsid:', body) AS pos
    FROM pages
    WHERE CHARINDEX('clsid:', body) > 0
    UNION ALL
    SELECT application_id, long_filename, target_path, body, CHARINDEX('clsid:', body, pos + 6)
    FROM classids
    WHERE CHARINDEX('clsid:', body, pos + 6) > 0
),
required AS (
    SELECT DISTINCT application_id, long_filename, target_path, '{' + UPPER(SUBSTRING(body, pos + 6, 36)) + '}' AS clsid
    FROM classids
)
SELECT rq.application_id,
       rq.long_filename AS web_file,
       rq.clsid AS required_class,
       pf.long_filename AS provider,
       rq.target_path AS Path,
       pf.version,
       pf.version_number,
       'The class is provided by a 64-bit file, which a 32-bit browser cannot load' AS Reason
FROM required rq
INNER JOIN [dbo].[msi_class] c ON c.application_id = rq.application_id AND UPPER(c.clsid) = rq.clsid
INNER JOIN [dbo].[msi_component] co ON co.application_id = c.application_id AND co.component = c.component_
INNER JOIN [dbo].[msi_file] pf ON pf.application_id = co.application_id AND pf.[file] = co.keypath
INNER JOIN [dbo].[asm_fileinfo] pfi ON pfi.hash = pf.file_hash
INNER JOIN [dbo].[asm_pe_header] pe ON pe.fileinfo_id = pfi.fileinfo_id
WHERE pe.is64 = 1
ORDER BY rq.application_id
OPTION (MAXRECURSION 0);
