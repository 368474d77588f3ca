-- IE7_OS_UAC_017b: the registry keys the application's processes opened under the machine's hives (HKEY_CLASSES_ROOT
-- 2147483648, HKEY_LOCAL_MACHINE 2147483650, HKEY_CURRENT_CONFIG 2147483653) where a read-only query (RegQueryKeyEx)
-- would do for a standard user: the calling module, the function, the hive and the key.
SELECT DISTINCT s.application_id, m.filepath AS target_path, fn.name AS function_name,
       CAST(hv.long_value AS nvarchar(20)) AS hive_key, kv.value AS registry_key
FROM [dbo].[asm_sticky_application] s
INNER JOIN [dbo].[api_session] se ON se.sticky_application_id = s.sticky_application_id
INNER JOIN [dbo].[api_process] p ON p.session_id = se.session_id
INNER JOIN [dbo].[api_call] c ON c.process_id = p.process_id
INNER JOIN [dbo].[asm_function] fn ON fn.function_id = c.function_id
INNER JOIN [dbo].[api_module] m ON m.module_id = c.from_module_id
INNER JOIN [dbo].[api_parameter] hp ON hp.call_id = c.call_id AND hp.[order] = 0
INNER JOIN [dbo].[api_value] hv ON hv.value_id = hp.value_id
INNER JOIN [dbo].[api_parameter] kp ON kp.call_id = c.call_id AND kp.[order] = 1
INNER JOIN [dbo].[api_value] kv ON kv.value_id = kp.value_id
WHERE s.application_id IN ({APP_IDS})
  AND hv.long_value IN (2147483648, 2147483650, 2147483653)
  AND fn.name IN ('RegOpenKeyA', 'RegOpenKeyW', 'RegOpenKeyExA', 'RegOpenKeyExW')
ORDER BY s.application_id;
