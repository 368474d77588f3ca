-- The fingerprint's application becomes a new application identity (sticky application).
DECLARE @sticky_id INT
IF EXISTS (SELECT * FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] = {FINGERPRINT_ID} AND [sticky_application_id] IS NULL AND [application_id] IS NOT NULL)
BEGIN
    INSERT INTO [dbo].[asm_sticky_application] ([application_id], [load_count], [sticky_application_state_id])
    SELECT f.[application_id], 1, (SELECT [sticky_application_state_id] FROM [dbo].[asm_sticky_application_state] WHERE [sticky_application_state] = N'Ready')
    FROM [dbo].[fin_fingerprint] AS f WHERE f.[fingerprint_id] = {FINGERPRINT_ID}
    SET @sticky_id = SCOPE_IDENTITY()

    UPDATE [dbo].[fin_fingerprint] SET [sticky_application_id] = @sticky_id WHERE [fingerprint_id] = {FINGERPRINT_ID}
END
