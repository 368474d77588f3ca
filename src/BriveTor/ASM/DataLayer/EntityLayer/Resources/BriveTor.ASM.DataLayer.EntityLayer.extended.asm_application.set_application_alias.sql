-- The application's alias is the product its fingerprint names (fin_product): made on the first alias, renamed after.
DECLARE @product_id INT
SELECT @product_id = [product_id] FROM [dbo].[fin_fingerprint] WHERE [sticky_application_id] = {APP_SID} AND [product_id] IS NOT NULL

IF @product_id IS NULL
BEGIN
    INSERT INTO [dbo].[fin_product] ([name], [manufacturer], [language], [version], [product_code], [package_code], [version_string])
    SELECT N'{PRODUCT_NAME}', N'{MANUFACTURER}', 0, {VERSION_NUMBER}, a.[product_code], a.[package_code], N'{VERSION_STRING}'
    FROM [dbo].[asm_sticky_application] AS s
    INNER JOIN [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
    WHERE s.[sticky_application_id] = {APP_SID}
    SET @product_id = SCOPE_IDENTITY()

    UPDATE [dbo].[fin_fingerprint] SET [product_id] = @product_id WHERE [sticky_application_id] = {APP_SID}
    IF @@ROWCOUNT = 0
        INSERT INTO [dbo].[fin_fingerprint] ([product_id], [files], [regkeys], [application_id], [sticky_application_id])
        SELECT @product_id, 0, 0, [application_id], [sticky_application_id]
        FROM [dbo].[asm_sticky_application]
        WHERE [sticky_application_id] = {APP_SID}
END
ELSE
    UPDATE [dbo].[fin_product]
    SET [name] = N'{PRODUCT_NAME}', [manufacturer] = N'{MANUFACTURER}', [version] = {VERSION_NUMBER}, [version_string] = N'{VERSION_STRING}'
    WHERE [product_id] = @product_id
