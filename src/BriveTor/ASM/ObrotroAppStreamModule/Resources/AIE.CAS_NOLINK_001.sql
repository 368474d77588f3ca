-- CAS_NOLINK_001: applications without a shortcut: nothing to publish from the streaming profile.
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version]
FROM [dbo].[asm_application] a
WHERE a.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_shortcut] s WHERE s.[application_id] = a.[application_id])
ORDER BY a.[application_id]
