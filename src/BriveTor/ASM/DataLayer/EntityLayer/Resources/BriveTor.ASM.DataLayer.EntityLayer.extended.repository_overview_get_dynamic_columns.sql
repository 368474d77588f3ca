-- The modules that have a reporting repository table (repository_assessment_application_<module>): one overview column each.
SELECT      m.[identifier] AS [Name]
FROM        [dbo].[asm_rule_module] AS m
WHERE       OBJECT_ID(N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + m.[identifier]), N'U') IS NOT NULL
ORDER BY    m.[identifier]
