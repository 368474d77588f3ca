-- The registry values an application writes, as its fingerprint takes them (in path order): root\key\name, value.
SELECT      CASE r.[root] WHEN 0 THEN N'HKCR' WHEN 1 THEN N'HKCU' WHEN 2 THEN N'HKLM' WHEN 3 THEN N'HKU' ELSE N'HKLMU' END
            + N'\' + ISNULL(r.[key], N'') + N'\' + ISNULL(r.[name], N'') AS [path],
            ISNULL(r.[value_resolved], ISNULL(r.[value], N'')) AS [value]
FROM        [dbo].[msi_registry] AS r
WHERE       r.[application_id] = {APPLICATION_ID}
ORDER BY    [path]
