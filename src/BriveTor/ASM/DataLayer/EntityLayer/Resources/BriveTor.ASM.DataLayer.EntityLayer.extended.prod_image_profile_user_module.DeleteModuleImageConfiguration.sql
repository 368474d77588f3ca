-- Removes a module's image configuration ({0}); gives how many went.
DELETE FROM [dbo].[prod_image_profile_user_module] WHERE [prod_image_profile_user_module_id] = {0}
SELECT @@ROWCOUNT AS [deleted]
