-- ReportingRepository.SetApplicationAlias: the application {APP_SID} (sticky id) shows as {PRODUCT_NAME} {VERSION_STRING} by
-- {MANUFACTURER} in module {MODULE_IDENTIFIER}'s repository tables and in the overview.
IF OBJECT_ID(N'[dbo].[repository_assessment_application_{MODULE_IDENTIFIER}]', N'U') IS NOT NULL
    UPDATE [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}]
    SET [product_name_static] = N'{PRODUCT_NAME}', [manufacturer_static] = N'{MANUFACTURER}', [version_static] = N'{VERSION_STRING}',
        [version_number_static] = {VERSION_NUMBER}
    WHERE [sticky_application_id_static] = {APP_SID}

IF OBJECT_ID(N'[dbo].[repository_assessment_action_{MODULE_IDENTIFIER}]', N'U') IS NOT NULL
    UPDATE [dbo].[repository_assessment_action_{MODULE_IDENTIFIER}]
    SET [product_name_static] = N'{PRODUCT_NAME}', [manufacturer_static] = N'{MANUFACTURER}', [version_static] = N'{VERSION_STRING}',
        [version_number_static] = {VERSION_NUMBER}
    WHERE [sticky_application_id_static] = {APP_SID}

UPDATE      [dbo].[repository_overview]
SET         [product_name_static] = N'{PRODUCT_NAME}', [manufacturer_static] = N'{MANUFACTURER}', [version_static] = N'{VERSION_STRING}',
            [version_number_static] = {VERSION_NUMBER}
WHERE       [sticky_application_id_static] = {APP_SID}
