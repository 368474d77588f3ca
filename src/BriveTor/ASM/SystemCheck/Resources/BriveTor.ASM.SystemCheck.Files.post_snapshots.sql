-- Database.ConfigureSnapShots ("Configuring OS images"), after the snapshots are loaded: each operating system snapshot
-- that has no image gets its default one ("Default Image for <product>") over a layer set of its own, as
-- OSSnapshot.MigrateSnapshotsToImages makes them; images without an identifier or a layer set get one.
INSERT INTO [dbo].[layer_layerset] ([name], [description])
SELECT N'Default Layerset for ' + ISNULL(o.[product_name], N''), N'Default Description for ' + ISNULL(o.[product_name], N'')
FROM [dbo].[snap_os] o
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[snap_image] i WHERE i.[os_id] = o.[os_id])

INSERT INTO [dbo].[snap_image] ([os_id], [name], [description], [identifier], [layerset_id])
SELECT o.[os_id], N'Default Image for ' + ISNULL(o.[product_name], N''), N'Default Image for ' + ISNULL(o.[product_name], N''),
       CAST(NEWID() AS NVARCHAR(128)),
       (SELECT MAX(l.[layerset_id]) FROM [dbo].[layer_layerset] l WHERE l.[name] = N'Default Layerset for ' + ISNULL(o.[product_name], N''))
FROM [dbo].[snap_os] o
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[snap_image] i WHERE i.[os_id] = o.[os_id])

UPDATE [dbo].[snap_image] SET [identifier] = CAST(NEWID() AS NVARCHAR(128)) WHERE [identifier] IS NULL

DECLARE @image_id INT, @name NVARCHAR(1024), @description NVARCHAR(2048)
DECLARE images CURSOR LOCAL FAST_FORWARD FOR
    SELECT [image_id], [name], [description] FROM [dbo].[snap_image] WHERE [layerset_id] IS NULL
OPEN images
FETCH NEXT FROM images INTO @image_id, @name, @description
WHILE @@FETCH_STATUS = 0
BEGIN
    INSERT INTO [dbo].[layer_layerset] ([name], [description])
    VALUES (N'Default Layerset for ' + ISNULL(@name, N''), N'Default Description for ' + ISNULL(@description, N''))
    UPDATE [dbo].[snap_image] SET [layerset_id] = SCOPE_IDENTITY() WHERE [image_id] = @image_id
    FETCH NEXT FROM images INTO @image_id, @name, @description
END
CLOSE images
DEALLOCATE images
