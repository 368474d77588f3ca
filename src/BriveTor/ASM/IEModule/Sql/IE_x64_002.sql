-- IE_x64_002 (and FF_x64_002): classes the captured pages create (an object's classid) that the image's operating
-- system ({OS_ID}) registers for 64-bit processes only (an InprocServer32 outside Wow6432Node and no Wow6432Node
-- registration), which a 32-bit browser cannot load.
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
),
servers AS (
    SELECT UPPER(SUBSTRING(k.path, CHARINDEX('\CLSID\{', k.path) + 7, 38)) AS clsid, rv.data,
           CASE WHEN k.path LIKE '%\Wow6432Node\%' THEN 1 ELSE 0 END AS wow64
    FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
    INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
    INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
    WHERE rv.os_id = {OS_ID}
      AND k.path LIKE '%\CLSID\{%}\InprocServer32'
      AND (v.value IS NULL OR v.value = '')
)
SELECT rq.application_id,
       rq.long_filename AS web_file,
       rq.clsid AS required_class,
       s.data AS provider,
       rq.target_path AS Path,
       NULL AS version,
       NULL AS version_number,
       'The class is registered on the system for 64-bit processes only' AS Reason
FROM required rq
INNER JOIN servers s ON s.clsid = rq.clsid AND s.wow64 = 0
WHERE NOT EXISTS (SELECT 1 FROM servers w WHERE w.clsid = rq.clsid AND w.wow64 = 1)
ORDER BY rq.application_id
OPTION (MAXRECURSION 0);
