-- CASSIZE_002: profiles larger than 4 GB, the limit of a streaming profile: the size of the application's files, the bloat the streaming profile adds (10 percent) and the
-- estimated size of the profile.
SELECT mf.[application_id], SUM(CAST(ISNULL(mf.[filesize], 0) AS bigint)) AS [application_filesize_sum], '10%' AS [estimated_package_bloat],
       SUM(CAST(ISNULL(mf.[filesize], 0) AS bigint)) * 11 / 10 AS [total_estimated_package_size]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
GROUP BY mf.[application_id]
HAVING SUM(CAST(ISNULL(mf.[filesize], 0) AS bigint)) * 11 / 10 > 4294967296
ORDER BY mf.[application_id]
