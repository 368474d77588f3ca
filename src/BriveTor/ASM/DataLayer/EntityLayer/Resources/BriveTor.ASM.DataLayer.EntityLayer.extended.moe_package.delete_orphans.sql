-- Removes the packages no installation is of.
DELETE FROM [dbo].[moe_package] WHERE [package_id] NOT IN (SELECT [package_id] FROM [dbo].[moe_installation] WHERE [package_id] IS NOT NULL)
