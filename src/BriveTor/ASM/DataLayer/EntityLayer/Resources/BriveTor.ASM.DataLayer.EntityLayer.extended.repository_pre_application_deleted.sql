-- Before the application {APP_ID} (transient id) goes: its rows in each module's reporting repository table
-- (repository_assessment_application_<module>, where there is one).
DECLARE @sticky_application_id INT, @table NVARCHAR(300), @sql NVARCHAR(MAX)
SELECT @sticky_application_id = [sticky_application_id] FROM [dbo].[asm_sticky_application] WHERE [application_id] = {APP_ID}

DECLARE tables_cursor CURSOR LOCAL FAST_FORWARD FOR
    SELECT N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + [identifier]) FROM [dbo].[asm_rule_module]
OPEN tables_cursor
FETCH NEXT FROM tables_cursor INTO @table
WHILE @@FETCH_STATUS = 0 AND @sticky_application_id IS NOT NULL
BEGIN
    IF OBJECT_ID(@table, N'U') IS NOT NULL
    BEGIN
        SET @sql = N'DELETE FROM ' + @table + N' WHERE [sticky_application_id_static] = @id'
        EXEC sp_executesql @sql, N'@id INT', @id = @sticky_application_id
    END
    FETCH NEXT FROM tables_cursor INTO @table
END
CLOSE tables_cursor
DEALLOCATE tables_cursor
