-- The fingerprint file of this path, size and hash, where there is one.
SELECT [file_id], [path], [size], [hash], [internal_name], [timestamp], [version]
FROM [dbo].[fin_file]
WHERE [path] = @path AND [size] = @size AND ([hash] = @hash OR ([hash] IS NULL AND @hash IS NULL))
