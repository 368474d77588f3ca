-- The application that the sticky application @application_id stands for now.
DECLARE @sticky_application_id INT = @application_id
SELECT      @application_id = a.[application_id], @product_name = a.[product_name], @manufacturer = a.[manufacturer], @version = a.[version], @product_code = a.[product_code], @upgrade_code = a.[upgrade_code], @package_code = a.[package_code], @date_loaded = a.[date_loaded], @source = a.[source], @source_is_signed = a.[source_is_signed], @loaded_by = a.[loaded_by], @import_error = a.[import_error], @version_number = a.[version_number], @captured_by_snapshot = a.[captured_by_snapshot], @system_cached_msi = a.[system_cached_msi], @source_category_id = a.[source_category_id], @original_src_file = a.[original_src_file], @identifier = a.[identifier]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       s.[sticky_application_id] = @sticky_application_id
