-- When the last upload of this description ended (NULL: never).
SELECT MAX([upload_end]) FROM [dbo].[gen_upload] WHERE [description] = @description
