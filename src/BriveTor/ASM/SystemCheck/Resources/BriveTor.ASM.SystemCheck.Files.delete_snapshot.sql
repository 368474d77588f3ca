-- Database.RemoveSnapshot: the system snapshot of the operating system named %PRODUCT_NAME% goes, with its files,
-- registry, protected roots, drives and APIs, its images and the migrations (dep_delta) between them and others.
DECLARE @os TABLE ([os_id] INT)
INSERT INTO @os SELECT [os_id] FROM [dbo].[snap_os] WHERE [product_name] = N'%PRODUCT_NAME%' AND [is_system] = 1

DECLARE @images TABLE ([image_id] INT)
INSERT INTO @images SELECT [image_id] FROM [dbo].[snap_image] WHERE [os_id] IN (SELECT [os_id] FROM @os)

DECLARE @deltas TABLE ([delta_id] INT)
INSERT INTO @deltas SELECT [delta_id] FROM [dbo].[dep_delta]
WHERE [pre_image_id] IN (SELECT [image_id] FROM @images) OR [post_image_id] IN (SELECT [image_id] FROM @images)

DELETE FROM [dbo].[dep_delta_directory_filename_function]
WHERE [delta_directory_filename_id] IN (SELECT [delta_directory_filename_id] FROM [dbo].[dep_delta_directory_filename]
                                        WHERE [delta_id] IN (SELECT [delta_id] FROM @deltas))
DELETE FROM [dbo].[dep_delta_directory_filename] WHERE [delta_id] IN (SELECT [delta_id] FROM @deltas)
DELETE FROM [dbo].[dep_delta] WHERE [delta_id] IN (SELECT [delta_id] FROM @deltas)

DELETE FROM [dbo].[snap_image_layerset] WHERE [image_id] IN (SELECT [image_id] FROM @images)
DELETE FROM [dbo].[snap_image] WHERE [image_id] IN (SELECT [image_id] FROM @images)

DELETE FROM [dbo].[snap_server_core_api]
WHERE [server_core_file_id] IN (SELECT [server_core_file_id] FROM [dbo].[snap_server_core_file] WHERE [os_id] IN (SELECT [os_id] FROM @os))
DELETE FROM [dbo].[snap_server_core_file] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_system_api] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_os_directory_filename] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_os_regroot_regkey_regvalue] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_os_protected_root] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_os_fixed_drives] WHERE [os_id] IN (SELECT [os_id] FROM @os)
DELETE FROM [dbo].[snap_os] WHERE [os_id] IN (SELECT [os_id] FROM @os)

SELECT COUNT(*) FROM @os
