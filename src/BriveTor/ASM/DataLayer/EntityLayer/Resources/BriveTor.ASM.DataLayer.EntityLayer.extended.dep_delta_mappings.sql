-- The migrations (pre image to post image) set up, with their images and OS (of the post images given, or all).
SELECT      d.[delta_id], pre_os.[os_id] AS [pre_os_id], post_os.[os_id] AS [post_os_id], pre_os.[product_name] AS [preos],
            post_os.[product_name] AS [postos], pre_image.[name] AS [preimage], i.[name] AS [postimage],
            d.[pre_image_id], d.[post_image_id], pre_image.[identifier] AS [pre_image_identifier], i.[identifier] AS [post_image_identifier]
FROM        [dbo].[dep_delta] AS d
INNER JOIN  [dbo].[snap_image] AS pre_image ON pre_image.[image_id] = d.[pre_image_id]
INNER JOIN  [dbo].[snap_os] AS pre_os ON pre_os.[os_id] = pre_image.[os_id]
INNER JOIN  [dbo].[snap_image] AS i ON i.[image_id] = d.[post_image_id]
INNER JOIN  [dbo].[snap_os] AS post_os ON post_os.[os_id] = i.[os_id]
WHERE i.image_id in ( {IMAGE_IDS} )
