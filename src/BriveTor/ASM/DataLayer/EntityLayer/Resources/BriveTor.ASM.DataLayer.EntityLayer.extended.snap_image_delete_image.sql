-- Removes the image with its migrations, profile configurations and layer sets.
DELETE FROM [dbo].[dep_delta_directory_filename_function] WHERE [delta_directory_filename_id] IN
    (SELECT f.[delta_directory_filename_id] FROM [dbo].[dep_delta_directory_filename] AS f INNER JOIN [dbo].[dep_delta] AS d ON d.[delta_id] = f.[delta_id]
     WHERE d.[pre_image_id] = {IMAGE_ID} OR d.[post_image_id] = {IMAGE_ID})
DELETE FROM [dbo].[dep_delta_directory_filename] WHERE [delta_id] IN (SELECT [delta_id] FROM [dbo].[dep_delta] WHERE [pre_image_id] = {IMAGE_ID} OR [post_image_id] = {IMAGE_ID})
DELETE FROM [dbo].[dep_delta] WHERE [pre_image_id] = {IMAGE_ID} OR [post_image_id] = {IMAGE_ID}
UPDATE [dbo].[prod_image_profile_user_module] SET [pre_image_id] = NULL WHERE [pre_image_id] = {IMAGE_ID}
UPDATE [dbo].[prod_image_profile_user_module] SET [image_id] = NULL WHERE [image_id] = {IMAGE_ID}
DELETE FROM [dbo].[snap_image_layerset] WHERE [image_id] = {IMAGE_ID}
DELETE FROM [dbo].[snap_image] WHERE [image_id] = {IMAGE_ID}
