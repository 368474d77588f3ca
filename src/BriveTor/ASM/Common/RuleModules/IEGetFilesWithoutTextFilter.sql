-- IEScriptFileView: the cached files (iemodule_page_cache) of the applications {APP_IDS} whose extension is one the
-- capture keeps ({FILENAME}) with their content, type and IE document modes, a page of rows (@startRow to @endRow)
-- at a time, by application.
SELECT app_id, file_id, fileinfo_id, filename, path, large_text, [binary], large_binary, ie7Mode, ie8Mode, filetype_id
FROM (
    SELECT p.app_id, p.file_id, p.fileinfo_id, p.filename, p.path, fd.large_text, fd.[binary], fd.large_binary,
           p.ie7mode AS ie7Mode, p.ie8mode AS ie8Mode, p.filetype_id,
           ROW_NUMBER() OVER (ORDER BY p.app_id, p.file_id) AS row_number
    FROM [dbo].[iemodule_page_cache] p
    INNER JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = p.fileinfo_id
    WHERE p.app_id IN ({APP_IDS})
      AND CASE WHEN CHARINDEX('.', p.filename) > 0 THEN RIGHT(p.filename, CHARINDEX('.', REVERSE(p.filename)) - 1) END IN ({FILENAME})
) files
WHERE row_number BETWEEN @startRow AND @endRow
ORDER BY row_number;
