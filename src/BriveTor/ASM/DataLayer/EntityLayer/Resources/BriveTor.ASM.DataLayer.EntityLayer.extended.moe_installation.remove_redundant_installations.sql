-- Removes the installations of the source entity {0} that its last import no longer holds (not among {2}, or of a package
-- not among {1}), with their computer, user and group targets.
DECLARE @installations TABLE ([installation_id] BIGINT)
INSERT INTO @installations ([installation_id])
SELECT [installation_id] FROM [dbo].[moe_installation]
WHERE [entity_id] = {0} AND ([installation_id] NOT IN ({2}) OR [package_id] NOT IN ({1}))

DELETE FROM [dbo].[moe_computer_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM @installations)
DELETE FROM [dbo].[moe_user_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM @installations)
DELETE FROM [dbo].[moe_group_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM @installations)
DELETE FROM [dbo].[moe_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM @installations)
