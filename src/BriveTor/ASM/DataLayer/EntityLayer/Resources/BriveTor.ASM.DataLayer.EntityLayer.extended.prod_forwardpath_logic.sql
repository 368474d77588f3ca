-- The forward path scripts with their type and the user who wrote them.
SELECT      l.[forwardpath_logic_id], l.[name], l.[description], t.[name] AS [typename], l.[sourcecode], u.[login], ISNULL(l.[active], 0) AS [active]
FROM        [dbo].[prod_forwardpath_logic] AS l
LEFT JOIN   [dbo].[prod_forwardpath_logic_type] AS t ON t.[forwardpath_logic_type_id] = l.[forwardpath_logic_type_id]
LEFT JOIN   [dbo].[prod_user] AS u ON u.[user_id] = l.[user_id]
ORDER BY    l.[name]
