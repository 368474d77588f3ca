-- Removes the selections of computers, users and groups that are gone.
DELETE      s
FROM        [dbo].[prod_product_user_selected_moe_item] AS s
INNER JOIN  [dbo].[prod_product_user_selected_moe_item_type] AS t ON t.[type_id] = s.[type_id]
WHERE       (t.[type_name] = N'Computer' AND NOT EXISTS (SELECT * FROM [dbo].[moe_computer] AS c WHERE c.[computer_id] = s.[item_id]))
OR          (t.[type_name] = N'User' AND NOT EXISTS (SELECT * FROM [dbo].[moe_user] AS u WHERE u.[user_id] = s.[item_id]))
OR          (t.[type_name] NOT IN (N'Computer', N'User') AND NOT EXISTS (SELECT * FROM [dbo].[moe_group] AS g WHERE g.[group_id] = s.[item_id]))
