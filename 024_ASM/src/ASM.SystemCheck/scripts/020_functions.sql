-- The functions the code calls by name.

-- Compares the database's version (its latest db_version row) with the one given: 0 when equal, -1 when the
-- database's is lower (or it has none), 1 when higher. Library.Initialise (022) and the IF_DB_VERSION_* script
-- macros (024 DatabaseScript) call it.
IF OBJECT_ID(N'[dbo].[db_compare_version]') IS NOT NULL
    DROP FUNCTION [dbo].[db_compare_version]
GO
CREATE FUNCTION [dbo].[db_compare_version] (@major INT, @minor INT, @build INT, @revision INT)
RETURNS INT
AS
BEGIN
    DECLARE @db_major INT, @db_minor INT, @db_build INT, @db_revision INT

    SELECT TOP 1 @db_major = [major], @db_minor = [minor], @db_build = [build], @db_revision = [revision]
    FROM [dbo].[db_version]
    ORDER BY [version_id] DESC

    IF @db_major IS NULL RETURN -1
    IF @db_major <> @major RETURN CASE WHEN @db_major < @major THEN -1 ELSE 1 END
    IF @db_minor <> @minor RETURN CASE WHEN @db_minor < @minor THEN -1 ELSE 1 END
    IF @db_build <> @build RETURN CASE WHEN @db_build < @build THEN -1 ELSE 1 END
    IF @db_revision <> @revision RETURN CASE WHEN @db_revision < @revision THEN -1 ELSE 1 END
    RETURN 0
END
GO

-- The rules with their texts in the language @lcid where asm_rule_globalization holds them, else as asm_rule holds them.
IF OBJECT_ID(N'[dbo].[fn_asm_rule_localized]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_asm_rule_localized]
GO
CREATE FUNCTION [dbo].[fn_asm_rule_localized] (@lcid INT)
RETURNS TABLE
AS
RETURN
    SELECT      r.[rule_id], r.[rule_group_id], r.[identifier], r.[active],
                ISNULL(g.[description], r.[description]) AS [description],
                ISNULL(g.[name], r.[name]) AS [name],
                ISNULL(g.[manifestation], r.[manifestation]) AS [manifestation],
                ISNULL(g.[remediation], r.[remediation]) AS [remediation],
                r.[rag], r.[fixed_rag], r.[openquery], r.[linked_identifier], r.[algorithm]
    FROM        [dbo].[asm_rule] AS r
    LEFT JOIN   [dbo].[asm_rule_globalization] AS g ON g.[rule_id] = r.[rule_id] AND g.[locale] = @lcid
GO

-- The rule groups with their texts in the language @lcid where asm_rule_group_globalization holds them.
IF OBJECT_ID(N'[dbo].[fn_asm_rule_group_localized]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_asm_rule_group_localized]
GO
CREATE FUNCTION [dbo].[fn_asm_rule_group_localized] (@lcid INT)
RETURNS TABLE
AS
RETURN
    SELECT      rg.[rule_group_id], rg.[rule_module_id], rg.[identifier], rg.[active],
                ISNULL(g.[description], rg.[description]) AS [description],
                ISNULL(g.[name], rg.[name]) AS [name],
                rg.[openquery], rg.[linked_identifier]
    FROM        [dbo].[asm_rule_group] AS rg
    LEFT JOIN   [dbo].[asm_rule_group_globalization] AS g ON g.[rule_group_id] = rg.[rule_group_id] AND g.[locale] = @lcid
GO

-- A comma separated list of ids as a table of ids.
IF OBJECT_ID(N'[dbo].[fn_id_list_to_table]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_id_list_to_table]
GO
CREATE FUNCTION [dbo].[fn_id_list_to_table] (@ids NVARCHAR(MAX))
RETURNS @result TABLE ([id] INT NOT NULL)
AS
BEGIN
    DECLARE @start INT = 1, @end INT, @item NVARCHAR(32)
    SET @ids = ISNULL(@ids, N'') + N','
    WHILE @start <= LEN(@ids)
    BEGIN
        SET @end = CHARINDEX(N',', @ids, @start)
        SET @item = LTRIM(RTRIM(SUBSTRING(@ids, @start, @end - @start)))
        IF @item <> N'' INSERT INTO @result ([id]) VALUES (CAST(@item AS INT))
        SET @start = @end + 1
    END
    RETURN
END
GO

-- A version "major.minor.build.revision" as one number that orders as the version does (16 bits a part), the form
-- of asm_application.version_number.
IF OBJECT_ID(N'[dbo].[asm_version_to_int]') IS NOT NULL
    DROP FUNCTION [dbo].[asm_version_to_int]
GO
CREATE FUNCTION [dbo].[asm_version_to_int] (@version NVARCHAR(128))
RETURNS BIGINT
AS
BEGIN
    DECLARE @result BIGINT = 0, @part INT = 0, @dot INT, @item NVARCHAR(128)
    SET @version = ISNULL(@version, N'') + N'.'
    WHILE @part < 4
    BEGIN
        SET @dot = CHARINDEX(N'.', @version)
        SET @item = CASE WHEN @dot > 0 THEN LEFT(@version, @dot - 1) ELSE N'' END
        SET @result = @result * 65536 + CASE WHEN @item <> N'' AND @item NOT LIKE N'%[^0-9]%' THEN CAST(@item AS BIGINT) % 65536 ELSE 0 END
        SET @version = CASE WHEN @dot > 0 THEN SUBSTRING(@version, @dot + 1, LEN(@version)) ELSE N'' END
        SET @part = @part + 1
    END
    RETURN @result
END
GO

-- The os_id of the snapshot of a Windows version (major.minor; @server 1 a server edition, 0 a client one, NULL either),
-- the system's own snapshot before the users', the latest first; NULL when there is none.
IF OBJECT_ID(N'[dbo].[snap_os_by_version]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_by_version]
GO
CREATE FUNCTION [dbo].[snap_os_by_version] (@major INT, @minor INT, @server BIT)
RETURNS INT
AS
BEGIN
    RETURN (SELECT TOP 1 o.[os_id]
            FROM [dbo].[snap_os] AS o
            WHERE o.[major_version] = @major AND o.[minor_version] = @minor
            AND (@server IS NULL OR @server = CASE WHEN o.[product_name] LIKE N'%Server%' THEN 1 ELSE 0 END)
            ORDER BY ISNULL(o.[is_system], 0) DESC, o.[os_id] DESC)
END
GO

-- The os_id of the snapshot of each Windows version that the rules check against (the rule modules' {OS_FUNC}).
IF OBJECT_ID(N'[dbo].[snap_os_windows_xp]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_xp]
GO
CREATE FUNCTION [dbo].[snap_os_windows_xp] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](5, 1, 0) -- Windows XP
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_vista]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_vista]
GO
CREATE FUNCTION [dbo].[snap_os_windows_vista] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 0, 0) -- Windows Vista
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_7]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_7]
GO
CREATE FUNCTION [dbo].[snap_os_windows_7] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 1, 0) -- Windows 7
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_8]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_8]
GO
CREATE FUNCTION [dbo].[snap_os_windows_8] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 2, 0) -- Windows 8
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_server_2000]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_server_2000]
GO
CREATE FUNCTION [dbo].[snap_os_windows_server_2000] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](5, 0, NULL) -- Windows 2000
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_server_2003]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_server_2003]
GO
CREATE FUNCTION [dbo].[snap_os_windows_server_2003] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](5, 2, 1) -- Windows Server 2003
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_server_2008]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_server_2008]
GO
CREATE FUNCTION [dbo].[snap_os_windows_server_2008] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 0, 1) -- Windows Server 2008
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_server_2008R2]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_server_2008R2]
GO
CREATE FUNCTION [dbo].[snap_os_windows_server_2008R2] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 1, 1) -- Windows Server 2008 R2
END
GO

IF OBJECT_ID(N'[dbo].[snap_os_windows_server_2012]') IS NOT NULL
    DROP FUNCTION [dbo].[snap_os_windows_server_2012]
GO
CREATE FUNCTION [dbo].[snap_os_windows_server_2012] ()
RETURNS INT
AS
BEGIN
    RETURN [dbo].[snap_os_by_version](6, 2, 1) -- Windows Server 2012
END
GO
