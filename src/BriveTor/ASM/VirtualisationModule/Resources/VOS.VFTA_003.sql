-- VFTA_003: file extensions that the package registers (Extension table), with the key path of their component and the
-- application.
SELECT e.[application_id], e.[extension], c.[key_path], a.[product_name], a.[manufacturer], a.[version]
FROM [dbo].[msi_extension] e
INNER JOIN [dbo].[asm_application] a ON a.[application_id] = e.[application_id]
LEFT JOIN [dbo].[msi_component] c ON c.[application_id] = e.[application_id] AND c.[component] = e.[component_]
WHERE e.[application_id] IN ({APP_IDS})
ORDER BY e.[application_id], e.[extension]
