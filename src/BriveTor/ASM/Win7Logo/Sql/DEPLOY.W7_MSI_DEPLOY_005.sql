-- W7_MSI_DEPLOY_005: the actions with which the package restarts the machine (ScheduleReboot, ForceReboot).
SELECT DISTINCT s.[application_id], s.[action]
FROM [dbo].[msi_installexecutesequence] s
WHERE s.[application_id] IN ({APP_IDS})
  AND s.[action] IN ('ScheduleReboot', 'ForceReboot')
ORDER BY 1
