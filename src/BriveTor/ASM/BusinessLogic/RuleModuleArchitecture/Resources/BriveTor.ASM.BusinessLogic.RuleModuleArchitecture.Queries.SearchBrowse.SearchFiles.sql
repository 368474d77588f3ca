-- Search and browse: for a file name {MATCH}, three queries split at their semicolons: the applications that install it,
-- the operating system snapshots that hold it, the applications whose files import it
SELECT DISTINCT a.[product_name], a.[manufacturer], a.[version]
FROM        [dbo].[msi_file] AS f
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       f.[long_filename] = N'{MATCH}'
ORDER BY    a.[product_name], a.[version];
SELECT DISTINCT o.[product_name], o.[major_version], o.[minor_version], d.[path], odf.[version]
FROM        [dbo].[snap_filename] AS sf
INNER JOIN  [dbo].[snap_os_directory_filename] AS odf ON odf.[filename_id] = sf.[filename_id]
INNER JOIN  [dbo].[snap_directory] AS d ON d.[directory_id] = odf.[directory_id]
INNER JOIN [dbo].[snap_os] AS o ON o.[os_id] = odf.[os_id]
WHERE       sf.[filename] = N'{MATCH}'
ORDER BY    o.[product_name], d.[path];
SELECT DISTINCT a.[product_name], a.[manufacturer], a.[version]
FROM        [dbo].[asm_fileinfo_import_function] AS imp
INNER JOIN  [dbo].[asm_fileinfo] AS fi ON fi.[fileinfo_id] = imp.[fileinfo_id]
INNER JOIN  [dbo].[msi_file] AS f ON f.[file_hash] = fi.[hash]
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       imp.[filename] = N'{MATCH}'
ORDER BY    a.[product_name], a.[version]
