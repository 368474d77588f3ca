-- IE_AX_SCRIPT_DISABLED_001: the ActiveX controls the captured pages create when the image's operating system
-- ({OS_ID}) sets security zone {ZONE_PATH} to disable ({AX_DISABLED}) running ActiveX controls (1200) or scripting
-- those marked safe (1405): the class id and the page's path.
WITH pages AS (
    SELECT f.application_id, f.file_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
),
classids AS (
    SELECT application_id, target_path, body, CHARINDEX('clsid:', body) AS pos
    FROM pages
    WHERE CHARINDEX('clsid:', body) > 0
    UNION ALL
    SELECT application_id, target_path, body, CHARINDEX('clsid:', body, pos + 6)
    FROM classids
    WHERE CHARINDEX('clsid:', body, pos + 6) > 0
)
SELECT DISTINCT c.application_id, '{' + UPPER(SUBSTRING(c.body, c.pos + 6, 36)) + '}' AS requires_classid, c.target_path AS extended_path
FROM classids c
WHERE EXISTS (SELECT 1
              FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
              INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
              INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
              WHERE rv.os_id = {OS_ID}
                AND k.path LIKE '%\Internet Settings\Zones\{ZONE_PATH}'
                AND v.value IN ('1200', '1405')
                AND rv.data = '#{AX_DISABLED}')
ORDER BY c.application_id
OPTION (MAXRECURSION 0);
