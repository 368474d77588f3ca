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

-- A report datum (rep_datum, 022) as text by its code: an int (1) or a long (2) as a number, a string (3) as it is, a
-- date and time (4, ticks) in ISO form.
IF OBJECT_ID(N'[dbo].[fn_rep_datum_text]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_rep_datum_text]
GO
CREATE FUNCTION [dbo].[fn_rep_datum_text] (@datum VARBINARY(8000), @code TINYINT)
RETURNS NVARCHAR(4000)
AS
BEGIN
    RETURN CASE @code & 15
        WHEN 1 THEN CAST(CAST(@datum AS INT) AS NVARCHAR(4000))
        WHEN 2 THEN CAST(CAST(@datum AS BIGINT) AS NVARCHAR(4000))
        WHEN 3 THEN CAST(@datum AS NVARCHAR(4000))
        WHEN 4 THEN CONVERT(NVARCHAR(4000), DATEADD(MILLISECOND, CAST(CAST(@datum AS BIGINT) % 864000000000 / 10000 AS INT),
                        DATEADD(DAY, CAST(CAST(@datum AS BIGINT) / 864000000000 - 693595 AS INT), CAST('19000101' AS DATETIME2))), 126)
    END
END
GO

-- The identifier of a report's image axis (rep_axis_four, 004 Report.SyncAxisFour): the image's, or "pre:post" for the
-- move from one image to another; NULL with no image.
IF OBJECT_ID(N'[dbo].[fn_image_axis_identifier]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_image_axis_identifier]
GO
CREATE FUNCTION [dbo].[fn_image_axis_identifier] (@pre_image_id INT, @image_id INT)
RETURNS NVARCHAR(300)
AS
BEGIN
    RETURN (SELECT CASE WHEN @pre_image_id IS NULL THEN i.[identifier] ELSE p.[identifier] + N':' + i.[identifier] END
            FROM [dbo].[snap_image] AS i
            LEFT JOIN [dbo].[snap_image] AS p ON p.[image_id] = @pre_image_id
            WHERE i.[image_id] = @image_id)
END
GO

-- The cells of a report (all reports: NULL) with the application, rule group, rule and image axis they stand for and the
-- RAG they hold. An axis id obfuscated for an application without its licence (eta, theta, iota; 020 AxisMappings) is
-- read through the mappings uploaded (bulk_temp_xxx, _yyy, _zzz), and the cell marked assessment_only; a cell whose
-- mapping is not there stays out.
IF OBJECT_ID(N'[dbo].[fn_report_all_cells]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_report_all_cells]
GO
CREATE FUNCTION [dbo].[fn_report_all_cells] (@report_id INT)
RETURNS TABLE
AS
RETURN
    SELECT      c.[cell_id], c.[report_id], a1.[axis_one_id], a2.[axis_two_id], a3.[axis_three_id], c.[axis_four_id],
                a4.[identifier] AS [image_axis_identifier], s.[application_id], s.[sticky_application_id],
                a2.[identifier] AS [group_identifier], a3.[identifier] AS [rule_identifier], ISNULL(rag.[rag], -1) AS [rag],
                CAST(CASE WHEN c.[eta] IS NULL THEN 0 ELSE 1 END AS BIT) AS [assessment_only]
    FROM        [dbo].[rep_cell] AS c
    INNER JOIN  [dbo].[rep_axis_one] AS a1 ON a1.[axis_one_id] = CASE WHEN c.[eta] IS NULL THEN c.[axis_one_id]
                    ELSE (SELECT TOP 1 m.[a] FROM [dbo].[bulk_temp_xxx] AS m WHERE m.[b] = c.[eta]) END
    INNER JOIN  [dbo].[asm_application] AS a ON a.[identifier] = a1.[identifier]
    INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
    LEFT JOIN   [dbo].[rep_axis_two] AS a2 ON a2.[axis_two_id] = CASE WHEN c.[theta] IS NULL THEN c.[axis_two_id]
                    ELSE (SELECT TOP 1 m.[a] FROM [dbo].[bulk_temp_yyy] AS m WHERE m.[b] = c.[theta]) END
    LEFT JOIN   [dbo].[rep_axis_three] AS a3 ON a3.[axis_three_id] = CASE WHEN c.[iota] IS NULL THEN c.[axis_three_id]
                    ELSE (SELECT TOP 1 m.[a] FROM [dbo].[bulk_temp_zzz] AS m WHERE m.[b] = c.[iota]) END
    LEFT JOIN   [dbo].[rep_axis_four] AS a4 ON a4.[axis_four_id] = c.[axis_four_id]
    OUTER APPLY (SELECT TOP 1 CAST(d.[datum] AS INT) AS [rag]
                 FROM [dbo].[rep_cell_datum] AS cd
                 INNER JOIN [dbo].[rep_value] AS v ON v.[value_id] = cd.[value_id] AND v.[identifier] = N'rag'
                 INNER JOIN [dbo].[rep_datum] AS d ON d.[datum_id] = cd.[datum_id]
                 WHERE cd.[cell_id] = c.[cell_id]) AS rag
    WHERE       @report_id IS NULL OR c.[report_id] = @report_id
GO

-- The cells of a report (fn_report_all_cells) for an image (@pre_image_id, @image_id; both NULL: the cells of no image).
IF OBJECT_ID(N'[dbo].[fn_report_cells]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_report_cells]
GO
CREATE FUNCTION [dbo].[fn_report_cells] (@report_id INT, @pre_image_id INT, @image_id INT)
RETURNS TABLE
AS
RETURN
    SELECT      c.[cell_id], c.[report_id], c.[axis_one_id], c.[axis_two_id], c.[axis_three_id], c.[axis_four_id],
                c.[application_id], c.[sticky_application_id], c.[group_identifier], c.[rule_identifier], c.[rag], c.[assessment_only]
    FROM        [dbo].[fn_report_all_cells](@report_id) AS c
    WHERE       (@pre_image_id IS NULL AND @image_id IS NULL AND c.[axis_four_id] IS NULL)
    OR          c.[image_axis_identifier] = [dbo].[fn_image_axis_identifier](@pre_image_id, @image_id)
GO

-- The rule cells of a report for an image, each with its rule, the rule's customised RAG (vw_rule_customisation; NULL
-- where the rule has none) and the RAG after the action chosen for the rule (act_choice; the rule's own where it has
-- none). Rules that are inactive or hidden by a customisation stay out.
IF OBJECT_ID(N'[dbo].[fn_report_rule_cells]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_report_rule_cells]
GO
CREATE FUNCTION [dbo].[fn_report_rule_cells] (@report_id INT, @pre_image_id INT, @image_id INT)
RETURNS TABLE
AS
RETURN
    SELECT      c.[cell_id], c.[application_id], c.[sticky_application_id], m.[rule_module_id], m.[identifier] AS [module_identifier],
                g.[rule_group_id], c.[group_identifier], r.[rule_id], c.[rule_identifier], c.[rag] AS [std_rule_rag],
                cu.[cst_rag] AS [cst_rule_rag], ISNULL(act.[rag], ISNULL(cu.[cst_rag], c.[rag])) AS [action_rag], c.[assessment_only]
    FROM        [dbo].[fn_report_cells](@report_id, @pre_image_id, @image_id) AS c
    INNER JOIN  [dbo].[rep_report] AS rr ON rr.[report_id] = c.[report_id]
    INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = rr.[identifier]
    INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id] AND g.[identifier] = c.[group_identifier]
    INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id] AND r.[identifier] = c.[rule_identifier]
    LEFT JOIN   [dbo].[vw_rule_customisation] AS cu ON cu.[rule_id] = r.[rule_id]
    OUTER APPLY (SELECT MAX(a.[rag]) AS [rag]
                 FROM [dbo].[act_choice] AS ch
                 INNER JOIN [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
                 INNER JOIN [dbo].[act_action] AS a ON a.[action_id] = sa.[action_id]
                 WHERE ch.[rule_id] = r.[rule_id]) AS act
    WHERE       ISNULL(r.[active], 1) = 1 AND ISNULL(g.[active], 1) = 1 AND ISNULL(cu.[hidden], 0) = 0
GO

-- Each application's RAGs in a report for an image: the standard one (the worst of its cells), the customised one (the
-- worst of its rules' customised RAGs, NULL where no customisation touches them), the worst after the chosen actions,
-- the journal's (the chosen compatibility journal entry's value, asm_compatibility_application) and the external data's
-- (its latest journal entry from a data source, with the source's trust).
IF OBJECT_ID(N'[dbo].[fn_report_app_rags]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_report_app_rags]
GO
CREATE FUNCTION [dbo].[fn_report_app_rags] (@report_id INT, @pre_image_id INT, @image_id INT)
RETURNS TABLE
AS
RETURN
    SELECT      c.[application_id], c.[sticky_application_id], m.[rule_module_id], MAX(c.[rag]) AS [standard_rag],
                (SELECT MAX(ISNULL(rc.[cst_rule_rag], rc.[std_rule_rag])) FROM [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
                 WHERE rc.[sticky_application_id] = c.[sticky_application_id]
                 HAVING COUNT(rc.[cst_rule_rag]) > 0) AS [custom_rag],
                ISNULL((SELECT MAX(rc.[action_rag]) FROM [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
                        WHERE rc.[sticky_application_id] = c.[sticky_application_id]), 0) AS [max_post_action_rag],
                (SELECT jc.[value] FROM [dbo].[asm_compatibility_application] AS ca
                 INNER JOIN [dbo].[asm_compatibility_comment] AS jc ON jc.[compatibility_comment_id] = ca.[compatibility_status_id]
                 WHERE ca.[sticky_application_id] = c.[sticky_application_id] AND ca.[rule_module_id] = m.[rule_module_id]) AS [journal_rag],
                (SELECT TOP 1 t.[name] FROM [dbo].[asm_compatibility_comment] AS ec
                 INNER JOIN [dbo].[data_source] AS ds ON ds.[source_id] = ec.[source_id]
                 INNER JOIN [dbo].[data_source_trust] AS t ON t.[source_trust_id] = ds.[source_trust_id]
                 WHERE ec.[sticky_application_id] = c.[sticky_application_id] AND ec.[rule_module_id] = m.[rule_module_id]
                 ORDER BY ec.[created] DESC, ec.[compatibility_comment_id] DESC) AS [ext_trust],
                (SELECT TOP 1 ec.[value] FROM [dbo].[asm_compatibility_comment] AS ec
                 WHERE ec.[sticky_application_id] = c.[sticky_application_id] AND ec.[rule_module_id] = m.[rule_module_id]
                 AND ec.[source_id] IS NOT NULL
                 ORDER BY ec.[created] DESC, ec.[compatibility_comment_id] DESC) AS [ext_rag]
    FROM        [dbo].[fn_report_cells](@report_id, @pre_image_id, @image_id) AS c
    INNER JOIN  [dbo].[rep_report] AS rr ON rr.[report_id] = c.[report_id]
    INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = rr.[identifier]
    GROUP BY    c.[application_id], c.[sticky_application_id], m.[rule_module_id]
GO

-- The triggered rule cells (fn_report_rule_cells) of the applications of the user's selection (prod_product_user_selected_
-- application, sticky ids) in the module's report for an image (004 AppDetail and RemediationByAction read them into
-- #triggered_cells).
IF OBJECT_ID(N'[dbo].[fn_triggered_rep_cells]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_triggered_rep_cells]
GO
CREATE FUNCTION [dbo].[fn_triggered_rep_cells] (@pre_image_id INT, @image_id INT, @report_id INT, @user_id INT, @module NVARCHAR(128), @selection_id INT)
RETURNS TABLE
AS
RETURN
    SELECT      rc.[cell_id], rc.[application_id], rc.[sticky_application_id], rc.[rule_module_id], rc.[module_identifier],
                rc.[rule_group_id], rc.[group_identifier], rc.[rule_id], rc.[rule_identifier], rc.[std_rule_rag], rc.[cst_rule_rag],
                rc.[action_rag]
    FROM        [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
    WHERE       rc.[module_identifier] = @module
    AND         rc.[sticky_application_id] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                              WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id)
GO

-- The rule cells (fn_report_rule_cells) of the applications @app_tids (transient ids, comma separated) in a report for an
-- image, with their RAGs (004 AppDetail reads them into #rag_cells).
IF OBJECT_ID(N'[dbo].[fn_remediation_rag_cell2]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_remediation_rag_cell2]
GO
CREATE FUNCTION [dbo].[fn_remediation_rag_cell2] (@pre_image_id INT, @image_id INT, @report_id INT, @app_tids NVARCHAR(MAX))
RETURNS TABLE
AS
RETURN
    SELECT      rc.[cell_id], rc.[application_id], rc.[sticky_application_id], rc.[rule_id], rc.[rule_identifier],
                rc.[std_rule_rag], rc.[cst_rule_rag], rc.[action_rag]
    FROM        [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
    WHERE       rc.[application_id] IN (SELECT [id] FROM [dbo].[fn_id_list_to_table](@app_tids))
GO

-- The analysis results a customisation touches (044 TriggeredAnalysisDataProvider): the rules each application triggered,
-- by module, rule group and image (PreImage, PostImage: the images of the cell's image axis), narrowed by each parameter
-- given (NULL: any). The mappings (@guid) are read as uploaded (fn_report_all_cells).
IF OBJECT_ID(N'[dbo].[fn_get_affected_by_customisation]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_get_affected_by_customisation]
GO
CREATE FUNCTION [dbo].[fn_get_affected_by_customisation] (@preImageID INT, @imageID INT, @reportID INT, @userID INT, @ruleID INT,
    @applicationID INT, @ruleGroupID INT, @guid NVARCHAR(40))
RETURNS TABLE
AS
RETURN
    SELECT DISTINCT m.[rule_module_id], c.[application_id], g.[rule_group_id], r.[rule_id],
                pre.[image_id] AS [PreImage], post.[image_id] AS [PostImage]
    FROM        [dbo].[fn_report_all_cells](@reportID) AS c
    INNER JOIN  [dbo].[rep_report] AS rr ON rr.[report_id] = c.[report_id]
    INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = rr.[identifier]
    INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id] AND g.[identifier] = c.[group_identifier]
    INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id] AND r.[identifier] = c.[rule_identifier]
    LEFT JOIN   [dbo].[snap_image] AS post ON post.[identifier] = SUBSTRING(c.[image_axis_identifier], CHARINDEX(N':', c.[image_axis_identifier]) + 1, 300)
    LEFT JOIN   [dbo].[snap_image] AS pre ON CHARINDEX(N':', c.[image_axis_identifier]) > 0
                AND pre.[identifier] = LEFT(c.[image_axis_identifier], CHARINDEX(N':', c.[image_axis_identifier]) - 1)
    WHERE       (@ruleID IS NULL OR r.[rule_id] = @ruleID)
    AND         (@ruleGroupID IS NULL OR g.[rule_group_id] = @ruleGroupID)
    AND         (@applicationID IS NULL OR c.[application_id] = @applicationID)
    AND         (@imageID IS NULL OR post.[image_id] = @imageID)
    AND         (@preImageID IS NULL OR pre.[image_id] = @preImageID)
GO

-- The select items that lay a cell's microcells out as a row each (the reports' detail tables): for each field of the
-- microcells of cell @cell_id (or of every cell of rule @rule_identifier in report @report_id), in the order of their
-- places, ", <text> AS [field], <type> AS [field_type]", over rep_micro_cell mc, rep_micro_datum md, rep_value v,
-- rep_type t and rep_datum d, grouped by the microcell.
IF OBJECT_ID(N'[dbo].[fn_microcell_columns]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_microcell_columns]
GO
CREATE FUNCTION [dbo].[fn_microcell_columns] (@report_id INT, @rule_identifier NVARCHAR(128), @cell_id BIGINT)
RETURNS NVARCHAR(MAX)
AS
BEGIN
    DECLARE @columns NVARCHAR(MAX) = N''
    SELECT      @columns = @columns
                + N', MAX(CASE WHEN v.[identifier] = N''' + REPLACE(f.[identifier], N'''', N'''''') + N''' THEN [dbo].[fn_rep_datum_text](d.[datum], d.[code]) END) AS ' + QUOTENAME(f.[identifier])
                + N', MAX(CASE WHEN v.[identifier] = N''' + REPLACE(f.[identifier], N'''', N'''''') + N''' THEN t.[identifier] END) AS ' + QUOTENAME(f.[identifier] + N'_type')
    FROM        (SELECT v.[identifier], MIN(md.[place]) AS [place]
                 FROM [dbo].[rep_micro_cell] AS mc
                 INNER JOIN [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
                 INNER JOIN [dbo].[rep_value] AS v ON v.[value_id] = md.[value_id]
                 WHERE mc.[cell_id] = @cell_id
                 OR (@cell_id IS NULL AND mc.[cell_id] IN (SELECT c.[cell_id] FROM [dbo].[fn_report_all_cells](@report_id) AS c
                                                           WHERE c.[rule_identifier] = @rule_identifier))
                 GROUP BY v.[identifier]) AS f
    ORDER BY    f.[place], f.[identifier]
    RETURN @columns
END
GO

-- A RAG of the reporting repository (0 green, 5 amber, 10 red, 99 locked, 150 not analysed) as Forward Path reads its
-- modules' RAGs (Forward_Path.ResolveRAGValue: 10 and 30 green, 5 and 20 amber, 0, -1 and 40 unknown, any other red):
-- green 10, amber 20, red 50, anything else 40 (unknown).
IF OBJECT_ID(N'[dbo].[fn_forwardpath_rag]') IS NOT NULL
    DROP FUNCTION [dbo].[fn_forwardpath_rag]
GO
CREATE FUNCTION [dbo].[fn_forwardpath_rag] (@rag INT)
RETURNS INT
AS
BEGIN
    RETURN CASE @rag WHEN 0 THEN 10 WHEN 5 THEN 20 WHEN 10 THEN 50 ELSE 40 END
END
GO
