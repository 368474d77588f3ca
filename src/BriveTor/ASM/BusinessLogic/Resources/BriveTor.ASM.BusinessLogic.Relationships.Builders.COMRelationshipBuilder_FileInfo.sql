-- COMRelationshipBuilder: the COM classes that the files {FILEINFO_IDS} (asm_fileinfo ids) create: the CLSIDs their calls to
-- the COM creation functions pass (asm_fileinfo_function_condition_call_parameter), by file.
SELECT DISTINCT fi.[fileinfo_id] AS [left_fileinfo_id], fi.[filename] AS [left_filename], UPPER(p.[value_string]) AS [referenced_clsid]
FROM        [dbo].[asm_fileinfo] AS fi
INNER JOIN  [dbo].[asm_fileinfo_function_condition] AS fc ON fc.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN  [dbo].[asm_function] AS fn ON fn.[function_id] = fc.[function_id]
            AND fn.[name] IN (N'CoCreateInstance', N'CoCreateInstanceEx', N'CoGetClassObject', N'CLSIDFromProgID')
INNER JOIN  [dbo].[asm_fileinfo_function_condition_call] AS fcc ON fcc.[fileinfo_function_condition_id] = fc.[fileinfo_function_condition_id]
INNER JOIN  [dbo].[asm_fileinfo_function_condition_call_parameter] AS p ON p.[fileinfo_function_condition_call_id] = fcc.[fileinfo_function_condition_call_id]
WHERE       fi.[fileinfo_id] IN ({FILEINFO_IDS})
AND         p.[value_string] LIKE N'{________-____-____-____-____________}'
ORDER BY    fi.[fileinfo_id]
