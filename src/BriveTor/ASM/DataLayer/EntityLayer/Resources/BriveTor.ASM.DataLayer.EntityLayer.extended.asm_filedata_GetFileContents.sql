-- The contents kept of a file (asm_fileinfo).
SELECT [filedata_id], [fileinfo_id], [binary], [large_binary], [large_text] FROM [dbo].[asm_filedata] WHERE [fileinfo_id] = {file_id}
