-- Removes the package with its installations and their computer, user and group targets.
DELETE FROM [dbo].[moe_computer_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM [dbo].[moe_installation] WHERE [package_id] = @package_id)
DELETE FROM [dbo].[moe_user_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM [dbo].[moe_installation] WHERE [package_id] = @package_id)
DELETE FROM [dbo].[moe_group_installation] WHERE [installation_id] IN (SELECT [installation_id] FROM [dbo].[moe_installation] WHERE [package_id] = @package_id)
DELETE FROM [dbo].[moe_installation] WHERE [package_id] = @package_id
DELETE FROM [dbo].[moe_package] WHERE [package_id] = @package_id
