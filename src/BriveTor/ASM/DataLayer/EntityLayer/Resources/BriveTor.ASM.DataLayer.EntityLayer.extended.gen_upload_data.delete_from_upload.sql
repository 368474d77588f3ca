DELETE FROM [dbo].[gen_upload_data] WHERE [upload_id] = @upload_id
