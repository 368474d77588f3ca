-- Database.InstallDeprecatedData, before the shipped deprecation data is loaded: the deprecated files and functions of
-- the system images' migrations go (the loader writes them again) and the identities of the tables restart after the
-- rows that stay.
DELETE FROM [dbo].[dep_delta_directory_filename_function]
WHERE [delta_directory_filename_id] IN (SELECT ddf.[delta_directory_filename_id]
                                        FROM [dbo].[dep_delta_directory_filename] ddf
                                        INNER JOIN [dbo].[dep_delta] dd ON dd.[delta_id] = ddf.[delta_id]
                                        INNER JOIN [dbo].[snap_image] si1 ON si1.[image_id] = dd.[pre_image_id]
                                        INNER JOIN [dbo].[snap_os] so1 ON so1.[os_id] = si1.[os_id] AND so1.[is_system] = 1
                                        INNER JOIN [dbo].[snap_image] si2 ON si2.[image_id] = dd.[post_image_id]
                                        INNER JOIN [dbo].[snap_os] so2 ON so2.[os_id] = si2.[os_id] AND so2.[is_system] = 1)
DBCC CHECKIDENT (N'[dbo].[dep_delta_directory_filename_function]', RESEED)
DBCC CHECKIDENT (N'[dbo].[dep_delta_directory_filename]', RESEED)
DBCC CHECKIDENT (N'[dbo].[dep_directory]', RESEED)
DBCC CHECKIDENT (N'[dbo].[dep_filename]', RESEED)
DBCC CHECKIDENT (N'[dbo].[dep_function]', RESEED)
