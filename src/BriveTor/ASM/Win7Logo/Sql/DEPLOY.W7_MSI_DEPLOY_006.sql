-- W7_MSI_DEPLOY_006: the package's launch conditions, which stop a silent deployment with their message.
SELECT DISTINCT lc.[application_id], lc.[description]
FROM [dbo].[msi_launchcondition] lc
WHERE lc.[application_id] IN ({APP_IDS})
ORDER BY 1
