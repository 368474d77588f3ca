-- How many sticky applications are analysed.
SELECT      COUNT(*)
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
WHERE       st.[sticky_application_state] = N'Analysed'
