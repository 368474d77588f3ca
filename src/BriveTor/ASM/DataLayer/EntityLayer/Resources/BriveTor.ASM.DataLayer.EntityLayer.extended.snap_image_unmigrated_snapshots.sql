-- The OS snapshots that have no image yet.
SELECT o.[os_id], o.[product_name], o.[name], o.[description] FROM [dbo].[snap_os] AS o
WHERE NOT EXISTS (SELECT * FROM [dbo].[snap_image] AS i WHERE i.[os_id] = o.[os_id])
