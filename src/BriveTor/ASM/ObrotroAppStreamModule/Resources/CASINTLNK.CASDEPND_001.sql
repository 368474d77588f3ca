-- CASDEPND_001: the middleware that the application depends on, which the streaming profile has to hold or the client
-- has to have.
SELECT am.[application_id], 'Depends on ' + m.[product_name] AS [details], m.[product_name], m.[manufacturer], m.[version], ISNULL(m.[version_number], 0) AS [version_number], m.[source]
FROM [dbo].[asm_application_middleware] am
INNER JOIN [dbo].[asm_application] m ON m.[application_id] = am.[middleware_application_id]
WHERE am.[application_id] IN ({APP_IDS})
ORDER BY am.[application_id], m.[product_name]
