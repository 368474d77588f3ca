-- STUB_001: the files of each selected application (SQLOnlyRule: the application first, ordered by it, then the
-- microcell columns long_filename, target_path, version, version_number, language).
SELECT f.application_id,
       f.long_filename,
       f.target_path,
       f.version,
       f.version_number,
       f.language
FROM [dbo].[msi_file] f
WHERE f.application_id IN ({APP_IDS})
ORDER BY f.application_id, f.long_filename
