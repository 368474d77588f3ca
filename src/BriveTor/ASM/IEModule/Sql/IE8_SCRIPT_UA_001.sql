-- IE8_SCRIPT_UA_001: the length of Internet Explorer 8's user agent string on the image's operating system
-- ({OS_ID}): its own part and the Pre/Post Platform tokens the system and the applications register; when it grows
-- past the 256 characters that servers read, the applications that add tokens (and have captured web files,
-- {FILENAME}) are listed. One row: <data><totalLength/><apps><app application_id product_name
-- original_src_file/></apps></data>.
WITH tokens AS (
    SELECT v.value AS token
    FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
    INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
    INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
    WHERE rv.os_id = {OS_ID}
      AND (k.path LIKE '%\Internet Settings\5.0\User Agent\Post Platform' OR k.path LIKE '%\Internet Settings\5.0\User Agent\Pre Platform')
    UNION
    SELECT r.name
    FROM [dbo].[msi_registry] r
    WHERE r.application_id IN ({APP_IDS})
      AND (r.[key] LIKE '%\Internet Settings\5.0\User Agent\Post Platform' OR r.[key] LIKE '%\Internet Settings\5.0\User Agent\Pre Platform')
),
agent AS (
    SELECT LEN('Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0)') + ISNULL(SUM(LEN(token) + 2), 0) AS total_length
    FROM tokens
)
SELECT CAST((SELECT agent.total_length AS totalLength,
                    (SELECT a.application_id AS [@application_id], a.product_name AS [@product_name],
                            a.original_src_file AS [@original_src_file]
                     FROM [dbo].[asm_application] a
                     WHERE a.application_id IN ({APP_IDS})
                       AND agent.total_length > 256
                       AND EXISTS (SELECT 1 FROM [dbo].[msi_registry] r
                                   WHERE r.application_id = a.application_id
                                     AND (r.[key] LIKE '%\User Agent\Post Platform' OR r.[key] LIKE '%\User Agent\Pre Platform'))
                       AND EXISTS (SELECT 1 FROM [dbo].[msi_file] f
                                   WHERE f.application_id = a.application_id
                                     AND CASE WHEN CHARINDEX('.', f.long_filename) > 0
                                              THEN RIGHT(f.long_filename, CHARINDEX('.', REVERSE(f.long_filename)) - 1) END IN ({FILENAME}))
                     ORDER BY a.application_id
                     FOR XML PATH('app'), ROOT('apps'), TYPE)
             FROM agent
             FOR XML PATH('data')) AS nvarchar(max));
