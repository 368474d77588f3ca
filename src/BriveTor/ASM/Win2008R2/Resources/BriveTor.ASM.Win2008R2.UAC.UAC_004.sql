-- The Windows Installer engine files (and redistributables) the applications carry, older than the installer the server ships.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) IN ('msi.dll', 'msiexec.exe', 'msihnd.dll', 'instmsia.exe', 'instmsiw.exe', 'instmsi.exe', 'windowsinstaller-kb893803-v2-x86.exe'))
ORDER BY mf.[application_id], mf.[long_filename]
