-- What the managed environment knows of the application: the packages that deploy it, their installations, and the users
-- and computers it is installed for.
SELECT DISTINCT p.[package_id], p.[name], p.[manufacturer], p.[version], p.[source_path], ISNULL(p.[creation_date], p.[modified]) AS [creation_date]
FROM        [dbo].[moe_installation] AS i
INNER JOIN  [dbo].[moe_package] AS p ON p.[package_id] = i.[package_id]
WHERE       i.[sticky_application_id] = {STICKY_APPLICATION_ID}

SELECT      i.[installation_id], i.[deploy_type], i.[name], i.[command]
FROM        [dbo].[moe_installation] AS i
WHERE       i.[sticky_application_id] = {STICKY_APPLICATION_ID}

SELECT DISTINCT u.[user_id], u.[name], u.[domain], u.[unique_name]
FROM        [dbo].[moe_installation] AS i
INNER JOIN  [dbo].[moe_user_installation] AS ui ON ui.[installation_id] = i.[installation_id] AND ISNULL(ui.[denied], 0) = 0
INNER JOIN  [dbo].[moe_user] AS u ON u.[user_id] = ui.[user_id]
WHERE       i.[sticky_application_id] = {STICKY_APPLICATION_ID}

SELECT DISTINCT c.[computer_id], c.[dns_name], c.[name], c.[unique_name], o.[build_number], o.[csd_version], o.[major_version],
            o.[minor_version], o.[name] AS [osname]
FROM        [dbo].[moe_installation] AS i
INNER JOIN  [dbo].[moe_computer_installation] AS ci ON ci.[installation_id] = i.[installation_id] AND ISNULL(ci.[denied], 0) = 0
INNER JOIN  [dbo].[moe_computer] AS c ON c.[computer_id] = ci.[computer_id]
LEFT JOIN   [dbo].[moe_os] AS o ON o.[os_id] = c.[os_id]
WHERE       i.[sticky_application_id] = {STICKY_APPLICATION_ID}
