-- The latest run of each maintenance job.
SELECT      m.[maintenance_id], m.[name], m.[start], m.[end], m.[result], m.[failed]
FROM        [dbo].[db_maintenance] AS m
WHERE       m.[maintenance_id] = (SELECT TOP 1 l.[maintenance_id] FROM [dbo].[db_maintenance] AS l WHERE l.[name] = m.[name] ORDER BY l.[start] DESC, l.[maintenance_id] DESC)
ORDER BY    m.[name]
