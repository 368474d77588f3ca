-- Portfolio.GetUserAgentStringData: the applications whose registry entries add to the browser's user agent string
-- (Internet Settings' User Agent keys), with the entries.
SELECT      a.[application_id], a.[product_name], a.[manufacturer], a.[version], r.[key], r.[name], r.[value]
FROM        [dbo].[msi_registry] AS r
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = r.[application_id]
WHERE       r.[key] LIKE N'%\Internet Settings\%User Agent%'
ORDER BY    a.[product_name], r.[key], r.[name]
