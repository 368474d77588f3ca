-- CAS_REBOOT_001: packages that ask for a reboot (ScheduleReboot or ForceReboot, or REBOOT=Force): a streamed
-- application cannot restart the client.
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], r.[reboot_cause]
FROM [dbo].[asm_application] a
INNER JOIN (SELECT s.[application_id], s.[action] AS [reboot_cause]
            FROM [dbo].[msi_installexecutesequence] s
            WHERE s.[action] IN ('ScheduleReboot', 'ForceReboot')
            UNION
            SELECT p.[application_id], 'REBOOT=' + p.[value]
            FROM [dbo].[msi_property] p
            WHERE p.[property] = 'REBOOT' AND p.[value] LIKE 'F%') r ON r.[application_id] = a.[application_id]
WHERE a.[application_id] IN ({APP_IDS})
ORDER BY a.[application_id]
