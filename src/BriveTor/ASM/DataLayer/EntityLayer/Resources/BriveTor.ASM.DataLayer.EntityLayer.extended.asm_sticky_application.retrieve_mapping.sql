-- Each sticky application id with the transient (asm_application) id it stands for now.
SELECT [sticky_application_id], [application_id] FROM [dbo].[asm_sticky_application] WHERE [application_id] IS NOT NULL
