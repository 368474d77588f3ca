-- DllImportRelationshipBuilder: the imports between the files {FILEINFO_IDS} (asm_fileinfo ids) and other files either way:
-- what they import from files that export it, and what other files import from them; a row a function, by importing
-- file and exporting file.
SELECT DISTINCT l.[fileinfo_id] AS [left_fileinfo_id], l.[filename] AS [left_filename], fn.[name] AS [imported_fn],
            r.[fileinfo_id] AS [right_fileinfo_id], r.[filename] AS [right_filename]
FROM        [dbo].[asm_fileinfo] AS l
INNER JOIN  [dbo].[asm_fileinfo_import_function] AS imp ON imp.[fileinfo_id] = l.[fileinfo_id]
INNER JOIN  [dbo].[asm_function] AS fn ON fn.[function_id] = imp.[function_id]
INNER JOIN  [dbo].[asm_fileinfo] AS r ON r.[filename] = imp.[filename] AND r.[fileinfo_id] <> l.[fileinfo_id]
INNER JOIN  [dbo].[asm_fileinfo_export_function] AS ex ON ex.[fileinfo_id] = r.[fileinfo_id] AND ex.[function_id] = imp.[function_id]
WHERE       l.[fileinfo_id] IN ({FILEINFO_IDS}) OR r.[fileinfo_id] IN ({FILEINFO_IDS})
ORDER BY    l.[fileinfo_id], r.[fileinfo_id]
