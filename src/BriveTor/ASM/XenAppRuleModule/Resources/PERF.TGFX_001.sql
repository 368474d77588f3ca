-- TGFX_001: files that draw through DirectX or OpenGL (their import of the graphics library is the type): graphics
-- intensive programs load a shared server and its remote display.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], LOWER(imp.[filename]) AS [type]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(imp.[filename]) IN ('ddraw.dll', 'd3d8.dll', 'd3d9.dll', 'd3d10.dll', 'd3d11.dll', 'dxgi.dll', 'opengl32.dll', 'glu32.dll')
ORDER BY mf.[application_id], mf.[long_filename]
