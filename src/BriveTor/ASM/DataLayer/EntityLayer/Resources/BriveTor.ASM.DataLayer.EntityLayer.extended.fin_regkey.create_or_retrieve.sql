-- The fingerprint registry value of this path and value, where there is one.
SELECT [regkey_id], [path], [value]
FROM [dbo].[fin_regkey]
WHERE [path] = @path AND ([value] = @value OR ([value] IS NULL AND @value IS NULL))
