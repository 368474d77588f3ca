-- The fingerprint's registry values (in path order): path, value.
SELECT      k.[path], k.[value]
FROM        [dbo].[fin_fingerprint_regkey] AS fk
INNER JOIN  [dbo].[fin_regkey] AS k ON k.[regkey_id] = fk.[regkey_id]
WHERE       fk.[fingerprint_id] = {FINGERPRINT_ID}
ORDER BY    k.[path]
