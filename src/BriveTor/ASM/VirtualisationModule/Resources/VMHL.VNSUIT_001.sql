-- VNSUIT_001: applications not suited to virtualisation: they install drivers (.sys files) or boot and system services.
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version]
FROM [dbo].[asm_application] a
WHERE a.[application_id] IN ({APP_IDS})
  AND (EXISTS (SELECT 1 FROM [dbo].[msi_file] mf WHERE mf.[application_id] = a.[application_id] AND mf.[long_filename] LIKE '%.sys')
       OR EXISTS (SELECT 1 FROM [dbo].[msi_serviceinstall] si WHERE si.[application_id] = a.[application_id] AND si.[starttype] IN (0, 1)))
ORDER BY a.[application_id]
