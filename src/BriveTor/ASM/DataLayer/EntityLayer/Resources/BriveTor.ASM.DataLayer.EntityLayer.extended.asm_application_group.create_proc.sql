-- Adds an application to the group named after the product it is licensed for (a group of type Group, made when missing).
CREATE PROCEDURE [dbo].[asm_application_group_add_product_app]
    @product_identifier NVARCHAR(128),
    @sticky_application_id INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @group_id INT, @group_type_id INT
    SELECT @group_type_id = [application_group_type_id] FROM [dbo].[asm_application_group_type] WHERE [application_group_name] = N'Group'
    SELECT @group_id = [application_group_id] FROM [dbo].[asm_application_group]
    WHERE [name] = @product_identifier AND [application_group_type_id] = @group_type_id AND [parent_id] IS NULL

    IF @group_id IS NULL
    BEGIN
        INSERT INTO [dbo].[asm_application_group] ([name], [description], [parent_id], [application_group_type_id])
        VALUES (@product_identifier, @product_identifier, NULL, @group_type_id)
        SET @group_id = SCOPE_IDENTITY()
    END

    IF NOT EXISTS (SELECT * FROM [dbo].[asm_application_group_application] WHERE [application_group_id] = @group_id AND [sticky_application_id] = @sticky_application_id)
        INSERT INTO [dbo].[asm_application_group_application] ([application_group_id], [sticky_application_id])
        VALUES (@group_id, @sticky_application_id)
END
