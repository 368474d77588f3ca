-- IE_AX_UNSIGNED: the ActiveX controls the captured pages create that the application provides in a file without an
-- Authenticode signature (asm_fileinfo.authenticode_signed), which Internet Explorer does not download; classes the
-- image's operating system ({OS_ID}) registers are left out.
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
),
providers AS (
    SELECT c.application_id, UPPER(c.clsid) AS clsid, MIN(f.long_filename) AS filename, MIN(c.component_) AS component,
           MIN(CAST(fi.authenticode_signed AS int)) AS authenticode_signed
    FROM [dbo].[msi_class] c
    INNER JOIN [dbo].[msi_component] co ON co.application_id = c.application_id AND co.component = c.component_
    INNER JOIN [dbo].[msi_file] f ON f.application_id = co.application_id AND f.[file] = co.keypath
    LEFT JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    WHERE c.application_id IN ({APP_IDS})
    GROUP BY c.application_id, UPPER(c.clsid)
),
os_classes AS (
    SELECT DISTINCT UPPER(SUBSTRING(k.path, CHARINDEX('\CLSID\{', k.path) + 7, 38)) AS clsid
    FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
    INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
    WHERE rv.os_id = {OS_ID}
      AND k.path LIKE '%\CLSID\{%}%'
)
SELECT rc.app_id, rc.file_id, rc.web_filename, rc.path, rc.clsid AS requires_classid, p.filename,
       CASE WHEN p.authenticode_signed = 1 THEN 'True' ELSE 'False' END AS authenticode_signed
FROM rc
INNER JOIN providers p ON p.application_id = rc.app_id AND p.clsid = rc.clsid
WHERE ISNULL(p.authenticode_signed, 0) = 0
  AND rc.clsid NOT IN (SELECT o.clsid FROM os_classes o)
ORDER BY rc.app_id
OPTION (MAXRECURSION 0);
