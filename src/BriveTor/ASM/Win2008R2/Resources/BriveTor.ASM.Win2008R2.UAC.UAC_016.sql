-- The files, other than the image's own ({OS_ID}), that call the administrator only functions, with the function,
-- their manifests and version strings.
SELECT DISTINCT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name],
(SELECT TOP 1 m.[manifest] FROM [dbo].[asm_fileinfo_manifest] m WHERE m.[fileinfo_id] = af.[fileinfo_id] AND m.[is_external] = 0),
vs.[file_description], vs.[internal_name], vs.[product_name], vs.[original_filename],
eaf.[fileinfo_id], efd.[binary], efd.[large_binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
OUTER APPLY (SELECT TOP 1 v.* FROM [dbo].[asm_fileinfo_version_strings] v WHERE v.[fileinfo_id] = af.[fileinfo_id]) vs
LEFT OUTER JOIN [dbo].[msi_file] emf ON emf.[application_id] = mf.[application_id] AND LOWER(emf.[long_filename]) = LOWER(mf.[long_filename]) + '.manifest'
LEFT OUTER JOIN [dbo].[asm_fileinfo] eaf ON emf.[file_hash] = eaf.[hash]
LEFT OUTER JOIN [dbo].[asm_filedata] efd ON efd.[fileinfo_id] = eaf.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('AbortSystemShutdown', 'AbortSystemShutdownA', 'AbortSystemShutdownW', 'CreateProcessAsUser', 'CreateProcessAsUserA', 'CreateProcessAsUserW', 'DebugActiveProcess', 'DebugActiveProcessA', 'DebugActiveProcessW', 'InitiateSystemShutdown', 'InitiateSystemShutdownA', 'InitiateSystemShutdownW', 'InitiateSystemShutdownEx', 'InitiateSystemShutdownExA', 'InitiateSystemShutdownExW', 'LookupPrivilegeDisplayName', 'LookupPrivilegeDisplayNameA', 'LookupPrivilegeDisplayNameW', 'MQSetQueueSecurity', 'MQSetQueueSecurityA', 'MQSetQueueSecurityW', 'SHCreateProcessAsUser', 'SHCreateProcessAsUserA', 'SHCreateProcessAsUserW', 'SetDateTime', 'SetDateTimeA', 'SetDateTimeW', 'SetFileValidData', 'SetFileValidDataA', 'SetFileValidDataW', 'SetLocalTime', 'SetLocalTimeA', 'SetLocalTimeW', 'SetProcessWorkingSetSizeEx', 'SetProcessWorkingSetSizeExA', 'SetProcessWorkingSetSizeExW', 'SetSystemTime', 'SetSystemTimeA', 'SetSystemTimeW', 'SetSystemTimeAdjustment', 'SetSystemTimeAdjustmentA', 'SetSystemTimeAdjustmentW')
AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                WHERE osf.[os_id] = {OS_ID} AND osf.[is_protected] = 1 AND LOWER(sf.[filename]) = LOWER(mf.[long_filename]))
ORDER BY mf.[application_id], mf.[long_filename]
