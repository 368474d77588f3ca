-- OsSnapshotLoader.CreateDeprecatedTables, after an operating system snapshot is loaded: each migration set up (dep_delta,
-- a pre image to a post image) gets again the files of the pre image's operating system that the post image's no longer
-- holds in the same place (dep_delta_directory_filename, with their directories and names in dep_directory and
-- dep_filename).
DELETE FROM [dbo].[dep_delta_directory_filename_function]
WHERE [delta_directory_filename_id] IN (SELECT [delta_directory_filename_id] FROM [dbo].[dep_delta_directory_filename])
DELETE FROM [dbo].[dep_delta_directory_filename]

SELECT      d.[delta_id], sd.[path], sf.[filename], pre.[version], pre.[version_num], pre.[md5]
INTO        #deprecated
FROM        [dbo].[dep_delta] AS d
INNER JOIN  [dbo].[snap_image] AS pre_image ON pre_image.[image_id] = d.[pre_image_id]
INNER JOIN  [dbo].[snap_image] AS post_image ON post_image.[image_id] = d.[post_image_id]
INNER JOIN  [dbo].[snap_os_directory_filename] AS pre ON pre.[os_id] = pre_image.[os_id]
INNER JOIN  [dbo].[snap_directory] AS sd ON sd.[directory_id] = pre.[directory_id]
INNER JOIN  [dbo].[snap_filename] AS sf ON sf.[filename_id] = pre.[filename_id]
WHERE       NOT EXISTS (SELECT * FROM [dbo].[snap_os_directory_filename] AS post
                        WHERE post.[os_id] = post_image.[os_id] AND post.[directory_id] = pre.[directory_id]
                        AND post.[filename_id] = pre.[filename_id])

INSERT INTO [dbo].[dep_directory] ([directory])
SELECT DISTINCT x.[path] FROM #deprecated AS x
WHERE NOT EXISTS (SELECT * FROM [dbo].[dep_directory] AS dd WHERE dd.[directory] = x.[path])

INSERT INTO [dbo].[dep_filename] ([filename])
SELECT DISTINCT x.[filename] FROM #deprecated AS x
WHERE NOT EXISTS (SELECT * FROM [dbo].[dep_filename] AS df WHERE df.[filename] = x.[filename])

INSERT INTO [dbo].[dep_delta_directory_filename] ([delta_id], [directory_id], [filename_id], [version], [version_number], [md5])
SELECT      x.[delta_id], dd.[directory_id], df.[filename_id], x.[version], x.[version_num], x.[md5]
FROM        #deprecated AS x
INNER JOIN  [dbo].[dep_directory] AS dd ON dd.[directory] = x.[path]
INNER JOIN  [dbo].[dep_filename] AS df ON df.[filename] = x.[filename]

UPDATE [dbo].[dep_delta] SET [delta_date] = GETUTCDATE()

DROP TABLE #deprecated
