SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[product_code], a.[upgrade_code], a.[package_code], a.[date_loaded], a.[source], a.[source_is_signed], a.[loaded_by], a.[import_error], a.[version_number], a.[captured_by_snapshot], a.[system_cached_msi], a.[source_category_id], a.[original_src_file], a.[identifier]
FROM [dbo].[asm_application] AS a
INNER JOIN [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
