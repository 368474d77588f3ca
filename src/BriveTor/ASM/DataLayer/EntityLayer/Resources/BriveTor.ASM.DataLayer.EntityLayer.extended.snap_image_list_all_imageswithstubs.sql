-- All the images (those whose OS snapshot is only a stub too), with their OS.
SELECT      i.[image_id], i.[os_id], i.[layerset_id], i.[name], i.[description], i.[identifier], o.[product_name], o.[major_version],
            o.[minor_version], o.[build_number], o.[csd_version], o.[is_system], o.[family_identifier]
FROM        [dbo].[snap_image] AS i
INNER JOIN  [dbo].[snap_os] AS o ON o.[os_id] = i.[os_id]
ORDER BY    i.[name]
