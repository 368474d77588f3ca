SELECT [application_id], [product_name], [manufacturer], [version], [product_code], [upgrade_code], [package_code], [date_loaded], [source], [source_is_signed], [loaded_by], [import_error], [version_number], [captured_by_snapshot], [system_cached_msi], [source_category_id], [original_src_file], [identifier]
FROM [dbo].[asm_application]
