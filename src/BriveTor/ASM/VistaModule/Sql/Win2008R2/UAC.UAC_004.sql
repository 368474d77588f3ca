-- UAC_004: Windows Installer engine files the applications carry (msi.dll, msiexec.exe, instmsi*.exe), older than the
-- Windows Installer of the target Windows.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) IN ('msi.dll', 'msiexec.exe', 'msihnd.dll', 'msisip.dll', 'instmsia.exe', 'instmsiw.exe', 'instmsi30.exe', 'windowsinstaller-kb893803-v2-x86.exe')
ORDER BY mf.[application_id]
