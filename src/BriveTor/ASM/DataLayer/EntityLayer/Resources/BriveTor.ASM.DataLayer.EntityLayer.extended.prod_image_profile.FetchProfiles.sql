-- The image configuration profiles.
SELECT [prod_image_profile_id] AS [profile_id], [name], [description] FROM [dbo].[prod_image_profile] ORDER BY [prod_image_profile_id]
