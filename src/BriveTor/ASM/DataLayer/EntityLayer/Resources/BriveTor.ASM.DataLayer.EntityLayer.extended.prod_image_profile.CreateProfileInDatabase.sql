-- Makes an image configuration profile ({0} name, {1} description) and gives its id.
INSERT INTO [dbo].[prod_image_profile] ([name], [description]) VALUES (N'{0}', N'{1}')
SELECT CAST(SCOPE_IDENTITY() AS INT) AS [profile_id]
