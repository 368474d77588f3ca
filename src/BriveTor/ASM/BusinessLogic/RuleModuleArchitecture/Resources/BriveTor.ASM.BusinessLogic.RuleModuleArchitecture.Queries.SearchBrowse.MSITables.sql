-- Search and browse: the Windows Installer tables of the repository that hold rows by application (msi_*), by name.
SELECT      t.[name]
FROM        [sys].[tables] AS t
WHERE       t.[name] LIKE N'msi[_]%'
AND         EXISTS (SELECT * FROM [sys].[columns] AS c WHERE c.[object_id] = t.[object_id] AND c.[name] = N'application_id')
ORDER BY    t.[name]
