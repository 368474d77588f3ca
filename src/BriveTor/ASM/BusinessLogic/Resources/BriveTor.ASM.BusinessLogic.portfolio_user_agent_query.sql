-- Portfolio.GetUserAgentStringData: the user agent strings the snapshot of the target system ({OS_FUNC}, the function
-- that gives its os_id) sends: the values under Internet Settings' User Agent keys.
SELECT      k.[path], v.[value] AS [name], rv.[data]
FROM        [dbo].[snap_os_regroot_regkey_regvalue] AS rv
INNER JOIN  [dbo].[snap_regkey] AS k ON k.[regkey_id] = rv.[regkey_id]
INNER JOIN  [dbo].[snap_regvalue] AS v ON v.[regvalue_id] = rv.[regvalue_id]
WHERE       rv.[os_id] = {OS_FUNC}
AND         k.[path] LIKE N'%\Internet Settings\%User Agent%'
ORDER BY    k.[path], v.[value]
