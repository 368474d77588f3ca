-- Removes every environment's install records; gives each environment with the applications (transient ids) it held, in
-- environment order.
SELECT [environment_id], [app_tid] INTO #deleted FROM [dbo].[env_environment_install_component] WHERE [app_tid] IS NOT NULL
UNION SELECT [environment_id], [app_tid] FROM [dbo].[env_environment_install_feature] WHERE [app_tid] IS NOT NULL
UNION SELECT [environment_id], [app_tid] FROM [dbo].[env_environment_install_file] WHERE [app_tid] IS NOT NULL
UNION SELECT [environment_id], [app_tid] FROM [dbo].[env_environment_install_registry] WHERE [app_tid] IS NOT NULL

DELETE FROM [dbo].[env_environment_install_component]
DELETE FROM [dbo].[env_environment_install_feature]
DELETE FROM [dbo].[env_environment_install_file]
DELETE FROM [dbo].[env_environment_install_registry]

SELECT [environment_id], [app_tid] FROM #deleted WHERE [environment_id] IS NOT NULL ORDER BY [environment_id], [app_tid]

DROP TABLE #deleted
