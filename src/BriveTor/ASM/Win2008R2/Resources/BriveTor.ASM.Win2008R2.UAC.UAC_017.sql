-- The calls the applications' files make to open or create registry keys of the machine (HKEY_CLASSES_ROOT,
-- HKEY_LOCAL_MACHINE, HKEY_CURRENT_CONFIG), which the Application Information Service elevates with a prompt: the
-- file, function, hive (its handle value), key, and the file's manifests and version strings.
SELECT DISTINCT mf.[application_id], mf.[target_path] + '\' + mf.[long_filename], fn.[name],
       CAST(hive.[value_integer] AS NVARCHAR(20)), subkey.[value_string],
(SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = af.[fileinfo_id] AND m.[is_external] = 0),
vs.[file_description], vs.[internal_name], vs.[product_name], vs.[original_filename],
eaf.[fileinfo_id], efd.[binary], efd.[large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_function_condition] fc ON fc.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = fc.[function_id]
INNER JOIN [dbo].[asm_fileinfo_function_condition_call] cc ON cc.[fileinfo_function_condition_id] = fc.[fileinfo_function_condition_id]
INNER JOIN [dbo].[asm_fileinfo_function_condition_call_parameter] hive ON hive.[fileinfo_function_condition_call_id] = cc.[fileinfo_function_condition_call_id] AND hive.[index] = 0
LEFT OUTER JOIN [dbo].[asm_fileinfo_function_condition_call_parameter] subkey ON subkey.[fileinfo_function_condition_call_id] = cc.[fileinfo_function_condition_call_id] AND subkey.[index] = 1
OUTER APPLY (SELECT TOP 1 v.* FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = af.[fileinfo_id]) vs
LEFT OUTER JOIN [dbo].[msi_file] emf ON emf.[application_id] = mf.[application_id] AND LOWER(emf.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest'
LEFT OUTER JOIN [dbo].[asm_fileinfo] eaf ON emf.[file_hash] = eaf.[hash]
LEFT OUTER JOIN [dbo].[asm_filedata] efd ON efd.[fileinfo_id] = eaf.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('RegCreateKeyEx', 'RegCreateKeyExA', 'RegCreateKeyExW', 'RegCreateKey', 'RegCreateKeyA', 'RegCreateKeyW', 'RegSetValueEx', 'RegSetValueExA', 'RegSetValueExW', 'RegSetValue', 'RegSetValueA', 'RegSetValueW', 'RegDeleteKey', 'RegDeleteKeyA', 'RegDeleteKeyW', 'RegDeleteValue', 'RegDeleteValueA', 'RegDeleteValueW')
AND hive.[value_integer] IN (2147483648, 2147483650, 2147483653)
ORDER BY mf.[application_id], 2
