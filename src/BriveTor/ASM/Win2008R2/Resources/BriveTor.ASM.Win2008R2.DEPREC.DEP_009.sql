-- The 32 bit files that ask for large address space or physical address extensions (PAE), which the image
-- ({OS_ID}) does not give them.
SELECT DISTINCT mf.[application_id], mf.[target_path], mf.[long_filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND ph.[is64] = 0
AND (ph.[characteristics] & 0x0020) <> 0
ORDER BY mf.[application_id], mf.[long_filename]
