-- IE_EXTERNAL_PLUGINS_001 (and FF_EXTERNAL_PLUGINS_001): the embed elements of the captured pages, whose content
-- needs a plug-in: the page, its path, the plug-in that handles the content (the application's class for its type,
-- else the type), the content type and the embedded file (the element's double-quoted type and src attributes).
WITH pages AS (
    SELECT f.application_id, f.long_filename, f.target_path,
           CAST(COALESCE(fd.large_text, CAST(COALESCE(fd.large_binary, fd.[binary]) AS varchar(max))) AS nvarchar(max)) AS body
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
),
embeds AS (
    SELECT application_id, long_filename, target_path, body, CHARINDEX('<embed', body) AS pos
    FROM pages
    WHERE CHARINDEX('<embed', body) > 0
    UNION ALL
    SELECT application_id, long_filename, target_path, body, CHARINDEX('<embed', body, pos + 6)
    FROM embeds
    WHERE CHARINDEX('<embed', body, pos + 6) > 0
),
tags AS (
    SELECT application_id, long_filename, target_path,
           SUBSTRING(body, pos, CHARINDEX('>', body + '>', pos) - pos) + ' ' AS tag
    FROM embeds
),
attributes AS (
    SELECT application_id, long_filename, target_path,
           CASE WHEN CHARINDEX('type="', tag) > 0
                THEN SUBSTRING(tag, CHARINDEX('type="', tag) + 6, CHARINDEX('"', tag + '"', CHARINDEX('type="', tag) + 6) - CHARINDEX('type="', tag) - 6) END AS mime_type,
           CASE WHEN CHARINDEX('src="', tag) > 0
                THEN SUBSTRING(tag, CHARINDEX('src="', tag) + 5, CHARINDEX('"', tag + '"', CHARINDEX('src="', tag) + 5) - CHARINDEX('src="', tag) - 5) END AS source_file
    FROM tags
)
SELECT DISTINCT a.application_id,
       a.long_filename AS filename,
       a.target_path AS Path,
       COALESCE(c.description, a.mime_type) AS plugin_required,
       a.mime_type,
       a.source_file
FROM attributes a
LEFT JOIN [dbo].[msi_mime] m ON m.application_id = a.application_id AND m.contenttype = a.mime_type
LEFT JOIN [dbo].[msi_class] c ON c.application_id = m.application_id AND c.clsid = m.clsid
ORDER BY a.application_id
OPTION (MAXRECURSION 0);
