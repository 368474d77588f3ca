-- How many bytes the upload's segments hold.
SELECT CAST(ISNULL(SUM([length]), 0) AS BIGINT) FROM [dbo].[gen_upload_data] WHERE [upload_id] = @upload_id
