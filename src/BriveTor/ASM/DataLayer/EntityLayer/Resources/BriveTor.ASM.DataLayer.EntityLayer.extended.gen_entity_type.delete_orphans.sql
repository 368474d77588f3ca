-- Removes the entity types no entity is of.
DELETE FROM [dbo].[gen_entity_type] WHERE [type_id] NOT IN (SELECT [type_id] FROM [dbo].[gen_entity] WHERE [type_id] IS NOT NULL)
