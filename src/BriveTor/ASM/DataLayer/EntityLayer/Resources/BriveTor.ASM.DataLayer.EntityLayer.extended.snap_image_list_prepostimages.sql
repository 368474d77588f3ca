-- The images that can go with the image {IMAGE_ID} in a migration, by what the rules ask of their OS families: first those
-- that can come before it (pre), then those that can come after it (post).
SELECT DISTINCT i.[image_id], i.[name], o.[product_name]
FROM        [dbo].[snap_image] AS i
INNER JOIN  [dbo].[snap_os] AS o ON o.[os_id] = i.[os_id]
INNER JOIN  [dbo].[snap_os_family] AS f ON f.[family_identifier] = o.[family_identifier]
INNER JOIN  [dbo].[asm_rule_os_family] AS pre ON pre.[family_id] = f.[family_id] AND pre.[pre_os] = 1
INNER JOIN  [dbo].[asm_rule_os_family] AS post ON post.[rule_id] = pre.[rule_id] AND post.[pre_os] = 0
INNER JOIN  [dbo].[snap_os_family] AS pf ON pf.[family_id] = post.[family_id]
INNER JOIN  [dbo].[snap_os] AS po ON po.[family_identifier] = pf.[family_identifier]
INNER JOIN  [dbo].[snap_image] AS me ON me.[os_id] = po.[os_id]
WHERE       me.[image_id] = {IMAGE_ID} AND i.[image_id] <> {IMAGE_ID}

SELECT DISTINCT i.[image_id], i.[name], o.[product_name]
FROM        [dbo].[snap_image] AS i
INNER JOIN  [dbo].[snap_os] AS o ON o.[os_id] = i.[os_id]
INNER JOIN  [dbo].[snap_os_family] AS f ON f.[family_identifier] = o.[family_identifier]
INNER JOIN  [dbo].[asm_rule_os_family] AS post ON post.[family_id] = f.[family_id] AND post.[pre_os] = 0
INNER JOIN  [dbo].[asm_rule_os_family] AS pre ON pre.[rule_id] = post.[rule_id] AND pre.[pre_os] = 1
INNER JOIN  [dbo].[snap_os_family] AS pf ON pf.[family_id] = pre.[family_id]
INNER JOIN  [dbo].[snap_os] AS po ON po.[family_identifier] = pf.[family_identifier]
INNER JOIN  [dbo].[snap_image] AS me ON me.[os_id] = po.[os_id]
WHERE       me.[image_id] = {IMAGE_ID} AND i.[image_id] <> {IMAGE_ID}
