-- CASSCUT_002: advertised shortcuts (their target is a feature), which install on first use instead of streaming.
SELECT s.[application_id], SUBSTRING(s.[name], CHARINDEX('|', s.[name]) + 1, 255) AS [shortcut_name], s.[target] AS [shortcut_action]
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS}) AND s.[target] NOT LIKE '[[]%'
  AND EXISTS (SELECT 1 FROM [dbo].[msi_feature] f WHERE f.[application_id] = s.[application_id] AND f.[feature] = s.[target])
ORDER BY s.[application_id], s.[name]
