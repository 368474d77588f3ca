-- ReportingRepository.ClearApplicationAlias: the application {APP_SID} (sticky id) shows again under its own name, version
-- and manufacturer in module {MODULE_IDENTIFIER}'s repository tables and in the overview.
DECLARE @product_name NVARCHAR(512), @manufacturer NVARCHAR(512), @version NVARCHAR(512), @version_number BIGINT
SELECT      @product_name = a.[product_name], @manufacturer = a.[manufacturer], @version = a.[version], @version_number = a.[version_number]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       s.[sticky_application_id] = {APP_SID}

IF OBJECT_ID(N'[dbo].[repository_assessment_application_{MODULE_IDENTIFIER}]', N'U') IS NOT NULL
    UPDATE [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}]
    SET [product_name_static] = @product_name, [manufacturer_static] = @manufacturer, [version_static] = @version,
        [version_number_static] = @version_number
    WHERE [sticky_application_id_static] = {APP_SID}

IF OBJECT_ID(N'[dbo].[repository_assessment_action_{MODULE_IDENTIFIER}]', N'U') IS NOT NULL
    UPDATE [dbo].[repository_assessment_action_{MODULE_IDENTIFIER}]
    SET [product_name_static] = @product_name, [manufacturer_static] = @manufacturer, [version_static] = @version,
        [version_number_static] = @version_number
    WHERE [sticky_application_id_static] = {APP_SID}

UPDATE      [dbo].[repository_overview]
SET         [product_name_static] = @product_name, [manufacturer_static] = @manufacturer, [version_static] = @version,
            [version_number_static] = @version_number
WHERE       [sticky_application_id_static] = {APP_SID}
