-- After the modules are synchronised: a rule with no RAG takes the one its module fixes, and one with no fixed RAG keeps
-- the one it has.
UPDATE [dbo].[asm_rule] SET [rag] = [fixed_rag] WHERE [rag] IS NULL AND [fixed_rag] IS NOT NULL
UPDATE [dbo].[asm_rule] SET [fixed_rag] = [rag] WHERE [fixed_rag] IS NULL AND [rag] IS NOT NULL
