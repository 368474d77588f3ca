-- The file information held for a file of this name, size and hash.
SELECT [fileinfo_id], [filename], [size], [error], [pe_file], [ne_file], [hash], [created], [modified], [authenticode_signed], [create_process_manifest], [isolation_aware_manifest], [isolation_aware_no_static_import_manifest], [load_level], [mz_file]
FROM [dbo].[asm_fileinfo]
WHERE [filename] = @filename AND [size] = @size AND [hash] = @hash
