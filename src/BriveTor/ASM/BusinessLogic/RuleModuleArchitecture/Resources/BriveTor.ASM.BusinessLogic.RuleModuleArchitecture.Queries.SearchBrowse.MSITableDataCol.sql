-- Search and browse: the columns of table {TABLE}, in their order.
SELECT      c.[name]
FROM        [sys].[columns] AS c
WHERE       c.[object_id] = OBJECT_ID(N'[dbo].' + QUOTENAME(N'{TABLE}'))
ORDER BY    c.[column_id]
