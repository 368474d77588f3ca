-- Makes the profile's ({0}) image configuration of the module ({3}): pre image {1}, image {2}; gives its id.
INSERT INTO [dbo].[prod_image_profile_user_module] ([prod_image_profile_id], [pre_image_id], [image_id], [rule_module_id]) VALUES ({0}, {1}, {2}, {3})
SELECT CAST(SCOPE_IDENTITY() AS INT) AS [moduleconfig_id]
