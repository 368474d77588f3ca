-- The modules' image configurations of the profile {0}.
SELECT      pm.[prod_image_profile_user_module_id] AS [module_config_id], pm.[rule_module_id], pm.[image_id], pm.[pre_image_id],
            m.[identifier], m.[product], m.[name] AS [modulename]
FROM        [dbo].[prod_image_profile_user_module] AS pm
INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = pm.[rule_module_id]
WHERE       pm.[prod_image_profile_id] = {0}
ORDER BY    m.[name]
