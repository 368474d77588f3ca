-- The upload's segments (id, offset, length) in order, without their data.
SELECT [data_id], [offset], [length] FROM [dbo].[gen_upload_data] WHERE [upload_id] = @upload_id ORDER BY [offset]
