-- The applications of the user's selection (its sticky applications as loaded now).
SELECT      a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[product_code], a.[upgrade_code], a.[package_code], a.[date_loaded], a.[source], a.[source_is_signed], a.[loaded_by], a.[import_error], a.[version_number], a.[captured_by_snapshot], a.[system_cached_msi], a.[source_category_id], a.[original_src_file], a.[identifier]
FROM        [dbo].[prod_product_user_selected_application] AS u
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = u.[application_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       u.[user_id] = @UserId AND u.[selection_id] = @SelectionId
ORDER BY    a.[application_id]
