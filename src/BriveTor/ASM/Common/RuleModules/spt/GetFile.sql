-- ScriptFileView: the captured files of the applications {APP_IDS} whose extension is one the capture keeps
-- ({FILENAME}, from spa_config), with their content, a page of rows (@startRow to @endRow) at a time, by application.
SELECT application_id, file_id, fileinfo_id, long_filename, target_path, large_binary, [binary], large_text
FROM (
    SELECT f.application_id, f.file_id, fi.fileinfo_id, f.long_filename, f.target_path, fd.large_binary, fd.[binary], fd.large_text,
           ROW_NUMBER() OVER (ORDER BY f.application_id, f.file_id) AS row_number
    FROM [dbo].[msi_file] f
    INNER JOIN [dbo].[asm_fileinfo] fi ON fi.hash = f.file_hash
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = fi.fileinfo_id
    WHERE f.application_id IN ({APP_IDS})
      AND CASE WHEN CHARINDEX('.', f.long_filename) > 0 THEN RIGHT(f.long_filename, CHARINDEX('.', REVERSE(f.long_filename)) - 1) END IN ({FILENAME})
      {WHERE}
) files
WHERE row_number BETWEEN @startRow AND @endRow
ORDER BY row_number;
