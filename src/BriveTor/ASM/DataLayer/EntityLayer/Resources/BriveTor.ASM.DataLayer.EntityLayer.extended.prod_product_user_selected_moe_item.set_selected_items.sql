-- The user's selection of computers, users or groups of the type becomes the ones @unique_names (<root><n>..</n></root>) names.
DECLARE @type_id INT
SELECT @type_id = [type_id] FROM [dbo].[prod_product_user_selected_moe_item_type] WHERE [type_name] = @type_name
IF @type_id IS NULL
BEGIN
    INSERT INTO [dbo].[prod_product_user_selected_moe_item_type] ([type_name]) VALUES (@type_name)
    SET @type_id = SCOPE_IDENTITY()
END

DELETE FROM [dbo].[prod_product_user_selected_moe_item] WHERE [user_id] = @user_id AND [type_id] = @type_id

INSERT INTO [dbo].[prod_product_user_selected_moe_item] ([user_id], [type_id], [item_id])
SELECT DISTINCT @user_id, @type_id, x.[item_id]
FROM        (SELECT N'Computer' AS [type_name], [computer_id] AS [item_id], [unique_name] FROM [dbo].[moe_computer]
             UNION ALL SELECT N'User', [user_id], [unique_name] FROM [dbo].[moe_user]
             UNION ALL SELECT gt.[name], g.[group_id], g.[unique_name] FROM [dbo].[moe_group] AS g INNER JOIN [dbo].[moe_group_type] AS gt ON gt.[type_id] = g.[type_id]) AS x
INNER JOIN  (SELECT n.value('.', 'NVARCHAR(MAX)') AS [unique_name] FROM @unique_names.nodes('/root/n') AS r(n)) AS names ON names.[unique_name] = x.[unique_name]
WHERE       x.[type_name] = @type_name
