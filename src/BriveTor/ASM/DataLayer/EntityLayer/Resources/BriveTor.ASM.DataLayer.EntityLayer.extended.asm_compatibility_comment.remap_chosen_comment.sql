-- An application whose chosen journal entry (compatibility status) is gone takes its latest entry for the module; with none
-- left it has no status for the module.
UPDATE      ca
SET         ca.[compatibility_status_id] = (SELECT TOP 1 c.[compatibility_comment_id] FROM [dbo].[asm_compatibility_comment] AS c
                                            WHERE c.[sticky_application_id] = ca.[sticky_application_id] AND c.[rule_module_id] = ca.[rule_module_id]
                                            ORDER BY c.[created] DESC, c.[compatibility_comment_id] DESC)
FROM        [dbo].[asm_compatibility_application] AS ca
WHERE       NOT EXISTS (SELECT * FROM [dbo].[asm_compatibility_comment] AS c WHERE c.[compatibility_comment_id] = ca.[compatibility_status_id])

DELETE FROM [dbo].[asm_compatibility_application] WHERE [compatibility_status_id] IS NULL
