-- The IIS 6 metabase and ISAPI files the applications install (metabase.xml, .adsi scripts, ISAPI filters): name
-- and where.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) IN ('metabase.xml', 'mbschema.xml', 'adsutil.vbs', 'iisext.vbs', 'iisweb.vbs', 'iisvdir.vbs')
     OR EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_export_function] eff INNER JOIN [dbo].[asm_function] efn ON efn.[function_id] = eff.[function_id]
                WHERE eff.[fileinfo_id] = af.[fileinfo_id] AND efn.[name] IN ('GetFilterVersion', 'HttpFilterProc', 'GetExtensionVersion', 'HttpExtensionProc')))
ORDER BY mf.[application_id], mf.[long_filename]
