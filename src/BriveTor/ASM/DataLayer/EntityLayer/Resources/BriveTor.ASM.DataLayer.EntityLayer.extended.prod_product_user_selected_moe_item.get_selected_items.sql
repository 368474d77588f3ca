-- The unique names of the computers, users or groups (by the type's name) the user selected.
SELECT      x.[unique_name]
FROM        [dbo].[prod_product_user_selected_moe_item] AS s
INNER JOIN  [dbo].[prod_product_user_selected_moe_item_type] AS t ON t.[type_id] = s.[type_id]
INNER JOIN  (SELECT N'Computer' AS [type_name], [computer_id] AS [item_id], [unique_name] FROM [dbo].[moe_computer]
             UNION ALL SELECT N'User', [user_id], [unique_name] FROM [dbo].[moe_user]
             UNION ALL SELECT gt.[name], g.[group_id], g.[unique_name] FROM [dbo].[moe_group] AS g INNER JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id])
            AS x ON x.[type_name] = t.[type_name] AND x.[item_id] = s.[item_id]
WHERE       s.[user_id] = @user_id AND t.[type_name] = @type_name AND x.[unique_name] IS NOT NULL
