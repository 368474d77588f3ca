-- The name of the OS family of the image's OS.
SELECT      f.[family_name]
FROM        [dbo].[snap_image] AS i
INNER JOIN  [dbo].[snap_os] AS o ON o.[os_id] = i.[os_id]
INNER JOIN  [dbo].[snap_os_family] AS f ON f.[family_identifier] = o.[family_identifier]
WHERE       i.[image_id] = {IMAGE_ID}
