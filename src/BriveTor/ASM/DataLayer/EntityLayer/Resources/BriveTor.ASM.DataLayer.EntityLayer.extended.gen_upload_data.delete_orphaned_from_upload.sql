-- Removes the uploaded segments whose upload is gone.
DELETE FROM [dbo].[gen_upload_data] WHERE [upload_id] IS NULL OR [upload_id] NOT IN (SELECT [upload_id] FROM [dbo].[gen_upload])
