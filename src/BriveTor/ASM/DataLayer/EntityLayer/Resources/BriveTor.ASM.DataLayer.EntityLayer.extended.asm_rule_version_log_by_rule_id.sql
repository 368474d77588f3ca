-- The rule's version log, latest first.
SELECT      v.[rule_version_id], v.[rule_id], v.[major], v.[minor], v.[revision], v.[date], v.[catagory], v.[description],
            d.[major] AS [db_major], d.[minor] AS [db_minor], d.[build] AS [db_build], d.[revision] AS [db_revision]
FROM        [dbo].[asm_rule_version] AS v
LEFT JOIN   [dbo].[db_version] AS d ON d.[version_id] = v.[db_version_id]
WHERE       v.[rule_id] = @rule_id
ORDER BY    v.[major] DESC, v.[minor] DESC, v.[revision] DESC, v.[date] DESC
