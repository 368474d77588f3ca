-- The strings of a lookup type, in every locale.
SELECT      l.[globalisation_lookup_id], l.[locale], l.[value], t.[description]
FROM        [dbo].[asm_globalisation_lookup] AS l
INNER JOIN  [dbo].[asm_globalisation_lookup_type] AS t ON t.[globalisation_lookup_type_id] = l.[type_id]
WHERE       t.[description] = N'{Lookup_Type_Description}'
ORDER BY    l.[locale], l.[value]
