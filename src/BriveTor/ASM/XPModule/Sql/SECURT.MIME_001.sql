-- MIME_001: MIME content types the applications register (MIME table), with their extension, ProgId and key path.
SELECT DISTINCT mm.[application_id], mm.[contenttype], mm.[extension_], ex.[progid_], c.[keypath]
FROM [dbo].[msi_mime] mm
LEFT OUTER JOIN [dbo].[msi_extension] ex ON ex.[application_id] = mm.[application_id] AND ex.[extension] = mm.[extension_]
LEFT OUTER JOIN [dbo].[msi_component] c ON c.[application_id] = ex.[application_id] AND c.[component] = ex.[component_]
WHERE mm.[application_id] IN ({APP_IDS})
ORDER BY mm.[application_id]
