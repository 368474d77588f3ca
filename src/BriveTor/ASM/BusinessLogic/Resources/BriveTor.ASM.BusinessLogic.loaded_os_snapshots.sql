-- Platform.ReadLoadedSnapshots: the operating system snapshots loaded, by name, with when each was last changed.
SELECT      ISNULL(o.[product_name], N'') AS [product_name], ISNULL(o.[modified], o.[created]) AS [modified]
FROM        [dbo].[snap_os] AS o
WHERE       ISNULL(o.[modified], o.[created]) IS NOT NULL
ORDER BY    o.[product_name]
