-- The 32 bit files that depend on physical address extensions (AWE) on the 64 bit only server.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('AllocateUserPhysicalPages', 'AllocateUserPhysicalPagesA', 'AllocateUserPhysicalPagesW', 'MapUserPhysicalPages', 'MapUserPhysicalPagesA', 'MapUserPhysicalPagesW', 'MapUserPhysicalPagesScatter', 'MapUserPhysicalPagesScatterA', 'MapUserPhysicalPagesScatterW', 'FreeUserPhysicalPages', 'FreeUserPhysicalPagesA', 'FreeUserPhysicalPagesW')
ORDER BY mf.[application_id], mf.[long_filename]
