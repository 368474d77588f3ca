-- IE7_OBS_MIME_002 (and FF_OBS_MIME_002): X bitmap images (.xbm, image/x-xbitmap), which Internet Explorer 7 no
-- longer shows: the captured .xbm files and the captured pages that name one.
WITH pages AS (
    SELECT f.application_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
)
SELECT DISTINCT application_id, long_filename AS web_filename, target_path AS Path
FROM pages
WHERE long_filename LIKE '%.xbm'
   OR body LIKE '%.xbm[^a-z0-9]%'
ORDER BY application_id;
