-- The application of fingerprint {UNRESOLVED_ID} takes over the identity (sticky application) of fingerprint
-- {EXISTING_ID}, whose fingerprint goes; the identity made for the new application, if any, goes too.
DECLARE @application_id INT, @new_sticky_id INT, @old_sticky_id INT
SELECT @application_id = [application_id], @new_sticky_id = [sticky_application_id] FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] = {UNRESOLVED_ID}
SELECT @old_sticky_id = [sticky_application_id] FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] = {EXISTING_ID}

UPDATE [dbo].[asm_sticky_application] SET [application_id] = @application_id, [load_count] = [load_count] + 1 WHERE [sticky_application_id] = @old_sticky_id
UPDATE [dbo].[fin_fingerprint] SET [sticky_application_id] = @old_sticky_id WHERE [fingerprint_id] = {UNRESOLVED_ID}

IF @new_sticky_id IS NOT NULL AND @new_sticky_id <> @old_sticky_id
BEGIN
    DELETE FROM [dbo].[atr_application_attribute] WHERE [sticky_application_id] = @new_sticky_id
    DELETE FROM [dbo].[asm_sticky_application_rule_module] WHERE [sticky_application_id] = @new_sticky_id
    DELETE FROM [dbo].[asm_sticky_application] WHERE [sticky_application_id] = @new_sticky_id
END

DELETE FROM [dbo].[fin_fingerprint_file] WHERE [fingerprint_id] = {EXISTING_ID}
DELETE FROM [dbo].[fin_fingerprint_regkey] WHERE [fingerprint_id] = {EXISTING_ID}
DELETE FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] = {EXISTING_ID}
