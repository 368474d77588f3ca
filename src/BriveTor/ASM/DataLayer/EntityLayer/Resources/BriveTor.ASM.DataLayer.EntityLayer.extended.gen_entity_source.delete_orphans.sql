-- Removes the import sources no entity comes from.
DELETE FROM [dbo].[gen_entity_source] WHERE [source_id] NOT IN (SELECT [source_id] FROM [dbo].[gen_entity] WHERE [source_id] IS NOT NULL)
