-- The solution's settings with their names.
SELECT      ss.[sol_setting_id], ss.[setting_id], s.[setting], ss.[value], ss.[sol_instance_id]
FROM        [dbo].[sol_setting] AS ss
INNER JOIN  [dbo].[prod_setting] AS s ON s.[setting_id] = ss.[setting_id]
WHERE       ss.[sol_instance_id] = {SOLUTION_ID}
ORDER BY    s.[setting]
