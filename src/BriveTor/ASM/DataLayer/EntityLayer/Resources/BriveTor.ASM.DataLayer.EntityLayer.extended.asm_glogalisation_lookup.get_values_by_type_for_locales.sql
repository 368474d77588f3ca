-- The strings of a lookup type in the locales given ({INVERT} = NOT: in all the others).
SELECT      l.[globalisation_lookup_id], l.[locale], l.[value], t.[description]
FROM        [dbo].[asm_globalisation_lookup] AS l
INNER JOIN  [dbo].[asm_globalisation_lookup_type] AS t ON t.[globalisation_lookup_type_id] = l.[type_id]
WHERE       t.[description] = N'{Lookup_Type_Description}' AND l.[locale] {INVERT} IN ({LOCALES})
ORDER BY    l.[locale], l.[value]
