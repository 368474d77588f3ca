-- The fingerprint's files (in path order): path, size, hash, internal name, timestamp, version.
SELECT      f.[path], f.[size], f.[hash], f.[internal_name], f.[timestamp], f.[version]
FROM        [dbo].[fin_fingerprint_file] AS ff
INNER JOIN  [dbo].[fin_file] AS f ON f.[file_id] = ff.[file_id]
WHERE       ff.[fingerprint_id] = {FINGERPRINT_ID}
ORDER BY    f.[path]
