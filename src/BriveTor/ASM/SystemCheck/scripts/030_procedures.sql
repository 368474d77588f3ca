-- The stored procedures the code calls by name.

-- The user of a session that is open (not logged off, not timed out); 0 when the token names none (007 WebService).
IF OBJECT_ID(N'[dbo].[webservice_getsessionuserid]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[webservice_getsessionuserid]
GO
CREATE PROCEDURE [dbo].[webservice_getsessionuserid]
    @token NVARCHAR(64),
    @userid INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    SET @userid = 0
    SELECT  @userid = s.[user_id]
    FROM    [dbo].[prod_session] AS s
    WHERE   CAST(s.[identifier] AS NVARCHAR(64)) = @token
    AND     s.[logoff_time] IS NULL
    AND     s.[timeout_time] > GETUTCDATE()
END
GO

-- Whether the session's user may call the service ("Namespace.Class::Method", 056 PermissionsServiceHelper): the
-- session is open, and the service is either not listed in prod_service or is in a facility on which one of the
-- user's roles has the "Enabled" permission.
IF OBJECT_ID(N'[dbo].[webservice_cancallservice]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[webservice_cancallservice]
GO
CREATE PROCEDURE [dbo].[webservice_cancallservice]
    @token NVARCHAR(64),
    @servicename NVARCHAR(512),
    @result BIT OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @user_id INT
    EXEC [dbo].[webservice_getsessionuserid] @token, @user_id OUTPUT

    SET @result = 0
    IF @user_id = 0 RETURN

    IF NOT EXISTS (SELECT * FROM [dbo].[prod_service] WHERE [name] = @servicename)
        OR EXISTS (
            SELECT      *
            FROM        [dbo].[prod_service] AS sv
            INNER JOIN  [dbo].[prod_facility_service] AS fs ON fs.[service_id] = sv.[service_id]
            INNER JOIN  [dbo].[prod_product_role_facility_permission] AS fp ON fp.[facility_id] = fs.[facility_id]
            INNER JOIN  [dbo].[prod_permission] AS p ON p.[permission_id] = fp.[permission_id] AND p.[name] = N'Enabled'
            INNER JOIN  [dbo].[prod_product_role] AS pr ON pr.[product_role_id] = fp.[product_role_id]
            INNER JOIN  [dbo].[prod_product_role_user] AS ru ON ru.[product_id] = pr.[product_id] AND ru.[role_id] = pr.[role_id]
            WHERE       sv.[name] = @servicename
            AND         ru.[user_id] = @user_id)
        SET @result = 1
END
GO

-- The reporting repository (044 ReportingRepositoryAdmin; tables by module laid down by CreateReportingRepository.sql): an
-- application's assessment in module @module_identifier for an image (@pre_image_id, @image_id), as rows of
-- repository_assessment_application_<module>: its RAGs (99 where it is locked, @licensed_app_sids not naming it; 150 where
-- the module did not analyse it) and, in each rule group column, the worst RAG of its rules in the group. The applications
-- are the one given or those of a selection; @user_id marks rows kept by user (the Interoperability module), NULL for all.
-- With no licence list the applications keep the lock state their rows had (locked where they had none).
IF OBJECT_ID(N'[dbo].[repository_save_assessment_application]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[repository_save_assessment_application]
GO
CREATE PROCEDURE [dbo].[repository_save_assessment_application]
    @module_identifier NVARCHAR(128),
    @pre_image_id INT,
    @image_id INT,
    @user_id INT,
    @selection_id INT,
    @selection_user_id INT,
    @licensed_app_sids NVARCHAR(MAX),
    @sticky_application_id INT = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + @module_identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    DECLARE @report_id INT = (SELECT [report_id] FROM [dbo].[rep_report] WHERE [identifier] = @module_identifier)
    DECLARE @sql NVARCHAR(MAX), @group NVARCHAR(128)

    CREATE TABLE #apps ([sticky_application_id] INT NOT NULL PRIMARY KEY)
    INSERT INTO #apps ([sticky_application_id])
    SELECT DISTINCT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
    WHERE @sticky_application_id IS NULL AND sel.[selection_id] = @selection_id AND sel.[user_id] = @selection_user_id
    UNION
    SELECT @sticky_application_id WHERE @sticky_application_id IS NOT NULL

    SELECT      rc.[sticky_application_id], rc.[group_identifier], rc.[std_rule_rag], rc.[cst_rule_rag]
    INTO        #cells
    FROM        [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
    WHERE       rc.[sticky_application_id] IN (SELECT [sticky_application_id] FROM #apps)

    SELECT      s.[sticky_application_id], a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[version_number],
                sc.[source_category], a.[original_src_file], st.[sticky_application_state], ar.[standard_rag], ar.[custom_rag],
                ar.[journal_rag], ar.[ext_rag], ar.[ext_trust], ar.[max_post_action_rag], tc.[complexity_rag],
                CAST(CASE WHEN @licensed_app_sids IS NULL THEN 1
                          WHEN s.[sticky_application_id] IN (SELECT [id] FROM [dbo].[fn_id_list_to_table](@licensed_app_sids)) THEN 0
                          ELSE 1 END AS BIT) AS [locked]
    INTO        #rows
    FROM        #apps AS ap
    INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = ap.[sticky_application_id]
    INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
    LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
    LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
    LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
    OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](@report_id, @pre_image_id, @image_id) AS x
                 WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar

    SET @sql = N'IF @licensed_app_sids IS NULL
            UPDATE r SET [locked] = t.[locked_static] FROM #rows AS r INNER JOIN ' + @table + N' AS t
            ON t.[sticky_application_id_static] = r.[sticky_application_id]
        DELETE t FROM ' + @table + N' AS t
        WHERE t.[sticky_application_id_static] IN (SELECT [sticky_application_id] FROM #apps)
        AND ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
        AND (@user_id IS NULL OR t.[user_id_static] = @user_id)
        INSERT INTO ' + @table + N' ([sticky_application_id_static], [application_id_static], [user_id_static], [pre_image_id_static],
            [image_id_static], [product_name_static], [manufacturer_static], [version_static], [version_number_static], [source_static],
            [source_path_static], [status_static], [standard_risk_static], [customised_risk_static], [journal_risk_static],
            [external_risk_static], [external_trust_static], [overall_risk_static], [after_action_static], [complexity_static], [locked_static])
        SELECT r.[sticky_application_id], r.[application_id], @user_id, @pre_image_id, @image_id, r.[product_name], r.[manufacturer],
            r.[version], r.[version_number], r.[source_category], r.[original_src_file], r.[sticky_application_state],
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[standard_rag], 150) END,
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[custom_rag], ISNULL(r.[standard_rag], 150)) END,
            CASE WHEN r.[locked] = 1 THEN NULL ELSE r.[journal_rag] END,
            CASE WHEN r.[locked] = 1 THEN NULL ELSE r.[ext_rag] END,
            CASE WHEN r.[locked] = 1 THEN NULL ELSE r.[ext_trust] END,
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[custom_rag], ISNULL(r.[standard_rag], 150)) END,
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[max_post_action_rag], ISNULL(r.[custom_rag], ISNULL(r.[standard_rag], 150))) END,
            r.[complexity_rag], r.[locked]
        FROM #rows AS r'
    EXEC sp_executesql @sql, N'@pre_image_id INT, @image_id INT, @user_id INT, @licensed_app_sids NVARCHAR(MAX)',
        @pre_image_id = @pre_image_id, @image_id = @image_id, @user_id = @user_id, @licensed_app_sids = @licensed_app_sids

    DECLARE groups_cursor CURSOR LOCAL FAST_FORWARD FOR
        SELECT g.[identifier] FROM [dbo].[asm_rule_group] AS g
        INNER JOIN [dbo].[asm_rule_module] AS m ON m.[rule_module_id] = g.[rule_module_id]
        WHERE m.[identifier] = @module_identifier AND COL_LENGTH(@table, g.[identifier]) IS NOT NULL
    OPEN groups_cursor
    FETCH NEXT FROM groups_cursor INTO @group
    WHILE @@FETCH_STATUS = 0
    BEGIN
        SET @sql = N'UPDATE t SET ' + QUOTENAME(@group) + N' = (SELECT MAX(ISNULL(c.[cst_rule_rag], c.[std_rule_rag])) FROM #cells AS c
                WHERE c.[sticky_application_id] = t.[sticky_application_id_static] AND c.[group_identifier] = @group)
            FROM ' + @table + N' AS t
            WHERE t.[sticky_application_id_static] IN (SELECT [sticky_application_id] FROM #apps) AND t.[locked_static] = 0
            AND ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)'
        EXEC sp_executesql @sql, N'@group NVARCHAR(128), @pre_image_id INT, @image_id INT', @group = @group, @pre_image_id = @pre_image_id, @image_id = @image_id
        FETCH NEXT FROM groups_cursor INTO @group
    END
    CLOSE groups_cursor
    DEALLOCATE groups_cursor
END
GO

-- The reporting repository: an application's actions in module @module_identifier for an image, as rows of
-- repository_assessment_action_<module>: its RAG before and after the actions chosen for its rules, the most complex of
-- those actions and, in each action column, the number of its rules the action answers. Applications, licences and users
-- as repository_save_assessment_application takes them.
IF OBJECT_ID(N'[dbo].[repository_save_assessment_action]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[repository_save_assessment_action]
GO
CREATE PROCEDURE [dbo].[repository_save_assessment_action]
    @module_identifier NVARCHAR(128),
    @pre_image_id INT,
    @image_id INT,
    @user_id INT,
    @selection_id INT,
    @selection_user_id INT,
    @licensed_app_sids NVARCHAR(MAX),
    @sticky_application_id INT = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_action_' + @module_identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    DECLARE @report_id INT = (SELECT [report_id] FROM [dbo].[rep_report] WHERE [identifier] = @module_identifier)
    DECLARE @sql NVARCHAR(MAX), @action NVARCHAR(64)

    CREATE TABLE #apps ([sticky_application_id] INT NOT NULL PRIMARY KEY)
    INSERT INTO #apps ([sticky_application_id])
    SELECT DISTINCT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
    WHERE @sticky_application_id IS NULL AND sel.[selection_id] = @selection_id AND sel.[user_id] = @selection_user_id
    UNION
    SELECT @sticky_application_id WHERE @sticky_application_id IS NOT NULL

    SELECT      rc.[sticky_application_id], ac.[identifier] AS [action_identifier], ac.[action_complexity_id]
    INTO        #actions
    FROM        [dbo].[fn_report_rule_cells](@report_id, @pre_image_id, @image_id) AS rc
    INNER JOIN  [dbo].[act_choice] AS ch ON ch.[rule_id] = rc.[rule_id]
    INNER JOIN  [dbo].[act_sub_action] AS sa ON sa.[sub_action_id] = ch.[sub_action_id]
    INNER JOIN  [dbo].[act_action] AS ac ON ac.[action_id] = sa.[action_id]
    WHERE       rc.[sticky_application_id] IN (SELECT [sticky_application_id] FROM #apps)

    SELECT      s.[sticky_application_id], a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[version_number],
                sc.[source_category], st.[sticky_application_state], ar.[standard_rag], ar.[custom_rag], ar.[max_post_action_rag],
                tc.[complexity_rag],
                (SELECT TOP 1 cx.[name] FROM #actions AS x INNER JOIN [dbo].[act_action_complexity] AS cx ON cx.[action_complexity_id] = x.[action_complexity_id]
                 WHERE x.[sticky_application_id] = s.[sticky_application_id] ORDER BY cx.[action_complexity_id] DESC) AS [action_complexity],
                CAST(CASE WHEN @licensed_app_sids IS NULL THEN 1
                          WHEN s.[sticky_application_id] IN (SELECT [id] FROM [dbo].[fn_id_list_to_table](@licensed_app_sids)) THEN 0
                          ELSE 1 END AS BIT) AS [locked]
    INTO        #rows
    FROM        #apps AS ap
    INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[sticky_application_id] = ap.[sticky_application_id]
    INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
    LEFT JOIN   [dbo].[asm_source_category] AS sc ON sc.[source_category_id] = a.[source_category_id]
    LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
    LEFT JOIN   [dbo].[asm_application_threshold_complexity] AS tc ON tc.[application_id] = a.[application_id]
    OUTER APPLY (SELECT * FROM [dbo].[fn_report_app_rags](@report_id, @pre_image_id, @image_id) AS x
                 WHERE x.[sticky_application_id] = s.[sticky_application_id]) AS ar

    SET @sql = N'IF @licensed_app_sids IS NULL
            UPDATE r SET [locked] = t.[locked_static] FROM #rows AS r INNER JOIN ' + @table + N' AS t
            ON t.[sticky_application_id_static] = r.[sticky_application_id]
        DELETE t FROM ' + @table + N' AS t
        WHERE t.[sticky_application_id_static] IN (SELECT [sticky_application_id] FROM #apps)
        AND ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
        AND (@user_id IS NULL OR t.[user_id_static] = @user_id)
        INSERT INTO ' + @table + N' ([sticky_application_id_static], [application_id_static], [user_id_static], [pre_image_id_static],
            [image_id_static], [product_name_static], [manufacturer_static], [version_static], [version_number_static], [source_static],
            [status_static], [complexity_static], [before_action_static], [after_action_static], [action_complexity_static], [locked_static])
        SELECT r.[sticky_application_id], r.[application_id], @user_id, @pre_image_id, @image_id, r.[product_name], r.[manufacturer],
            r.[version], r.[version_number], r.[source_category], r.[sticky_application_state],
            CASE WHEN r.[locked] = 1 THEN 99 ELSE r.[complexity_rag] END,
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[custom_rag], ISNULL(r.[standard_rag], 150)) END,
            CASE WHEN r.[locked] = 1 THEN 99 ELSE ISNULL(r.[max_post_action_rag], ISNULL(r.[custom_rag], ISNULL(r.[standard_rag], 150))) END,
            CASE WHEN r.[locked] = 1 THEN N''Unlicensed'' ELSE r.[action_complexity] END, r.[locked]
        FROM #rows AS r'
    EXEC sp_executesql @sql, N'@pre_image_id INT, @image_id INT, @user_id INT, @licensed_app_sids NVARCHAR(MAX)',
        @pre_image_id = @pre_image_id, @image_id = @image_id, @user_id = @user_id, @licensed_app_sids = @licensed_app_sids

    DECLARE actions_cursor CURSOR LOCAL FAST_FORWARD FOR
        SELECT DISTINCT ac.[identifier] FROM [dbo].[act_action] AS ac WHERE COL_LENGTH(@table, ac.[identifier]) IS NOT NULL
    OPEN actions_cursor
    FETCH NEXT FROM actions_cursor INTO @action
    WHILE @@FETCH_STATUS = 0
    BEGIN
        SET @sql = N'UPDATE t SET ' + QUOTENAME(@action) + N' = (SELECT COUNT(*) FROM #actions AS x
                WHERE x.[sticky_application_id] = t.[sticky_application_id_static] AND x.[action_identifier] = @action)
            FROM ' + @table + N' AS t
            WHERE t.[sticky_application_id_static] IN (SELECT [sticky_application_id] FROM #apps) AND t.[locked_static] = 0
            AND ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)'
        EXEC sp_executesql @sql, N'@action NVARCHAR(64), @pre_image_id INT, @image_id INT', @action = @action, @pre_image_id = @pre_image_id, @image_id = @image_id
        FETCH NEXT FROM actions_cursor INTO @action
    END
    CLOSE actions_cursor
    DEALLOCATE actions_cursor
END
GO

-- ReportingRepositoryAdmin.SaveApplicationToRepository: a newly analysed application (@application_id, transient) goes
-- into module @module_identifier's assessment and action tables for an image, keeping the lock state it had there.
IF OBJECT_ID(N'[dbo].[add_application_to_repository]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[add_application_to_repository]
GO
CREATE PROCEDURE [dbo].[add_application_to_repository]
    @application_id INT,
    @pre_image_id INT,
    @image_id INT,
    @module_identifier NVARCHAR(128)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @sticky_application_id INT = (SELECT [sticky_application_id] FROM [dbo].[asm_sticky_application] WHERE [application_id] = @application_id)
    IF @sticky_application_id IS NULL RETURN
    EXEC [dbo].[repository_save_assessment_application] @module_identifier, @pre_image_id, @image_id, NULL, NULL, NULL, NULL, @sticky_application_id
    EXEC [dbo].[repository_save_assessment_action] @module_identifier, @pre_image_id, @image_id, NULL, NULL, NULL, NULL, @sticky_application_id
END
GO

-- The overview (044 ReportingRepositoryAdmin.FillOverviewReportData, 022 prod_forwardpath_logic): the user's rows of
-- repository_overview (of a selection, where given) with each module's column under the module's name ("<name>
-- remediation": the application is locked for it), then the application groups' rows, then the modules, then the
-- applications' attributes shown in the overview.
IF OBJECT_ID(N'[dbo].[get_overview_summary]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_overview_summary]
GO
CREATE PROCEDURE [dbo].[get_overview_summary]
    @user_id INT,
    @custom_report_id INT,
    @selection_id INT = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @modules NVARCHAR(MAX) = N'', @group_modules NVARCHAR(MAX) = N'', @sql NVARCHAR(MAX)
    SELECT      @modules = @modules + N', o.' + QUOTENAME(m.[identifier]) + N' AS ' + QUOTENAME(ISNULL(m.[name], m.[identifier]))
                + CASE WHEN COL_LENGTH(N'[dbo].[repository_overview]', m.[identifier] + N'_remediation') IS NULL THEN N''
                       ELSE N', o.' + QUOTENAME(m.[identifier] + N'_remediation') + N' AS ' + QUOTENAME(ISNULL(m.[name], m.[identifier]) + N' remediation') END
    FROM        [dbo].[asm_rule_module] AS m
    WHERE       COL_LENGTH(N'[dbo].[repository_overview]', m.[identifier]) IS NOT NULL
    ORDER BY    m.[product], m.[name]
    SELECT      @group_modules = @group_modules + N', g.' + QUOTENAME(m.[identifier]) + N' AS ' + QUOTENAME(ISNULL(m.[name], m.[identifier]))
    FROM        [dbo].[asm_rule_module] AS m
    WHERE       COL_LENGTH(N'[dbo].[repository_overview_group]', m.[identifier]) IS NOT NULL
    ORDER BY    m.[product], m.[name]

    SET @sql = N'SELECT o.[sticky_application_id_static], o.[application_id_static], o.[product_name_static] AS [Application],
            o.[manufacturer_static] AS [Manufacturer], o.[version_static] AS [Version], o.[source_static] AS [Source],
            o.[source_path_static] AS [Source Path], o.[status_static] AS [State]' + @modules + N',
            o.[complexity_static] AS [Complexity RAG], o.[overall_rag_static] AS [Overall RAG]
        FROM [dbo].[repository_overview] AS o
        WHERE o.[user_id_static] = @user_id AND o.[pre_image_id_static] IS NULL AND o.[image_id_static] IS NULL
        AND (@selection_id IS NULL OR o.[sticky_application_id_static] IN (SELECT sel.[application_id]
             FROM [dbo].[prod_product_user_selected_application] AS sel WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id))
        ORDER BY o.[product_name_static], o.[version_static]
        SELECT g.[application_group_id_static], g.[application_group_name_static] AS [Application Group],
            g.[application_group_type_static] AS [Group Type], g.[application_count_static] AS [Applications]' + @group_modules + N',
            g.[overall_rag_static] AS [Overall RAG]
        FROM [dbo].[repository_overview_group] AS g
        WHERE g.[user_id_static] = @user_id AND g.[pre_image_id_static] IS NULL AND g.[image_id_static] IS NULL
        ORDER BY g.[application_group_name_static]'
    EXEC sp_executesql @sql, N'@user_id INT, @selection_id INT', @user_id = @user_id, @selection_id = @selection_id

    SELECT      m.[identifier], m.[name], m.[product]
    FROM        [dbo].[asm_rule_module] AS m
    WHERE       COL_LENGTH(N'[dbo].[repository_overview]', m.[identifier]) IS NOT NULL
    ORDER BY    m.[product], m.[name]

    SELECT      aa.*
    FROM        [dbo].[vw_application_attributes] AS aa
    WHERE       aa.[show_in_overview] = 1
    AND         aa.[sticky_application_id] IN (SELECT o.[sticky_application_id_static] FROM [dbo].[repository_overview] AS o
                                               WHERE o.[user_id_static] = @user_id)
END
GO

-- The module's applications as the application summary's export reads them (004 Report.GetAppGroupSummary): application
-- (transient) and sticky id, name, manufacturer, version, source file and its name, source, package type, whether the
-- actions mend it, state, standard RAG, a column a rule group, then the RAG after the actions, the journal's and the
-- external data's (with its trust) and the customised RAG; the applications of the user's selection, for an image.
IF OBJECT_ID(N'[dbo].[get_assessment_application_for_export]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_assessment_application_for_export]
GO
CREATE PROCEDURE [dbo].[get_assessment_application_for_export]
    @identifier NVARCHAR(128),
    @customization_id INT,
    @user_id INT,
    @pre_image_id INT,
    @post_image_id INT,
    @selection_id INT = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + @identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    DECLARE @groups NVARCHAR(MAX) = N'', @sql NVARCHAR(MAX)
    SELECT      @groups = @groups + N', t.' + QUOTENAME(c.[name])
    FROM        [sys].[columns] AS c
    WHERE       c.[object_id] = OBJECT_ID(@table) AND c.[name] NOT LIKE N'%[_]static'
    ORDER BY    c.[column_id]

    SET @sql = N'SELECT t.[application_id_static] AS [application_id], t.[sticky_application_id_static] AS [app_sid],
            ISNULL(t.[product_name_static], N'''') AS [name], ISNULL(t.[manufacturer_static], N'''') AS [manufacturer],
            ISNULL(t.[version_static], N'''') AS [version], ISNULL(t.[source_path_static], N'''') AS [original_src_file],
            RIGHT(ISNULL(t.[source_path_static], N''''), CHARINDEX(N''\'', REVERSE(N''\'' + ISNULL(t.[source_path_static], N''''))) - 1) AS [file_name],
            ISNULL(t.[source_static], N'''') AS [source], ISNULL(t.[source_static], N'''') AS [package_type],
            CASE WHEN t.[after_action_static] < t.[customised_risk_static] THEN 1 ELSE 0 END AS [fixable],
            ISNULL(t.[status_static], N'''') AS [app_state], t.[standard_risk_static] AS [module_rag]' + @groups + N',
            t.[after_action_static] AS [after_action_rag], t.[journal_risk_static] AS [user_journal_rag],
            t.[external_trust_static] AS [ext_trust], t.[external_risk_static] AS [ext_rag], t.[customised_risk_static] AS [cst_mod_rag]
        FROM ' + @table + N' AS t
        WHERE ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@post_image_id, -1)
        AND (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
        AND (@selection_id IS NULL OR t.[sticky_application_id_static] IN (SELECT sel.[application_id]
             FROM [dbo].[prod_product_user_selected_application] AS sel WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id))
        ORDER BY t.[customised_risk_static] DESC, t.[product_name_static]'
    EXEC sp_executesql @sql, N'@user_id INT, @pre_image_id INT, @post_image_id INT, @selection_id INT',
        @user_id = @user_id, @pre_image_id = @pre_image_id, @post_image_id = @post_image_id, @selection_id = @selection_id
END
GO

-- A page of a module's reporting repository table @table (get_assessment_application, get_assessment_action): its rows for
-- the user's selection and an image, with the columns @columns adds, filtered (an expression over the columns) and sorted
-- as asked (else by @default_sort), page @page_number of @page_size rows; then how many rows there are.
IF OBJECT_ID(N'[dbo].[repository_assessment_page]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[repository_assessment_page]
GO
CREATE PROCEDURE [dbo].[repository_assessment_page]
    @table NVARCHAR(300),
    @columns NVARCHAR(MAX),
    @default_sort NVARCHAR(1000),
    @user_id INT,
    @pre_image_id INT,
    @image_id INT,
    @sort NVARCHAR(1000),
    @filter NVARCHAR(1000),
    @page_number INT,
    @page_size INT,
    @selection_id INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @sql NVARCHAR(MAX) = N'SELECT t.*, t.[product_name_static] AS [product_name], t.[manufacturer_static] AS [manufacturer],
            t.[version_static] AS [version], t.[application_id_static] AS [application_id], t.[sticky_application_id_static] AS [sticky_app_id],
            t.[status_static] AS [app_state], ' + @columns + N'
        INTO #page_rows FROM ' + @table + N' AS t
        WHERE ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
        AND (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
        AND t.[sticky_application_id_static] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
             WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id)
        SELECT * FROM (SELECT p.*, ROW_NUMBER() OVER (ORDER BY ' + ISNULL(NULLIF(@sort, N''), @default_sort) + N') AS [row_number]
                       FROM #page_rows AS p WHERE ' + ISNULL(NULLIF(@filter, N''), N'1 = 1') + N') AS x
        WHERE x.[row_number] > (@page_number - 1) * @page_size AND x.[row_number] <= @page_number * @page_size
        ORDER BY x.[row_number]
        SELECT COUNT(*) AS [total] FROM #page_rows AS p WHERE ' + ISNULL(NULLIF(@filter, N''), N'1 = 1')
    EXEC sp_executesql @sql, N'@user_id INT, @pre_image_id INT, @image_id INT, @selection_id INT, @page_number INT, @page_size INT',
        @user_id = @user_id, @pre_image_id = @pre_image_id, @image_id = @image_id, @selection_id = @selection_id,
        @page_number = @page_number, @page_size = @page_size
END
GO

-- A page of the module's application assessment (ReportingRepositoryAdmin.FillAssessmentReportData): the rows of
-- repository_assessment_application_<module> for the user's selection, filtered (an expression over product_name and
-- manufacturer) and sorted as asked, page @page_number of @page_size rows; then how many rows there are.
IF OBJECT_ID(N'[dbo].[get_assessment_application]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_assessment_application]
GO
CREATE PROCEDURE [dbo].[get_assessment_application]
    @identifier NVARCHAR(128),
    @customReportID INT,
    @userID INT,
    @preImageID INT,
    @imageID INT,
    @sort NVARCHAR(1000),
    @filter NVARCHAR(1000),
    @page_number INT,
    @page_size INT,
    @selectionId INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + @identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    EXEC [dbo].[repository_assessment_page] @table, N't.[standard_risk_static] AS [module_rag], t.[customised_risk_static] AS [cst_mod_rag]', N'[cst_mod_rag] DESC, [product_name]',
        @userID, @preImageID, @imageID, @sort, @filter, @page_number, @page_size, @selectionId
END
GO

-- The module's applications by action as the assessment by action reads them (004 AssessmentByAction.GetReport):
-- transient id, identifier, sticky id, name, manufacturer, version, source, complexity RAG, state, RAG after the actions,
-- most complex action, a column an action (under its name: the rules of the application it answers), TOTAL, then the RAG
-- before the actions; for an image.
IF OBJECT_ID(N'[dbo].[get_assessment_action_for_export]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_assessment_action_for_export]
GO
CREATE PROCEDURE [dbo].[get_assessment_action_for_export]
    @identifier NVARCHAR(128),
    @customization_id INT,
    @user_id INT,
    @pre_image_id INT,
    @post_image_id INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_action_' + @identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    DECLARE @actions NVARCHAR(MAX) = N'', @total NVARCHAR(MAX) = N'0', @sql NVARCHAR(MAX)
    SELECT      @actions = @actions + N', ISNULL(t.' + QUOTENAME(c.[name]) + N', 0) AS '
                + QUOTENAME(ISNULL((SELECT TOP 1 ac.[name] FROM [dbo].[act_action] AS ac WHERE ac.[identifier] = c.[name]), c.[name])),
                @total = @total + N' + ISNULL(t.' + QUOTENAME(c.[name]) + N', 0)'
    FROM        [sys].[columns] AS c
    WHERE       c.[object_id] = OBJECT_ID(@table) AND c.[name] NOT LIKE N'%[_]static'
    ORDER BY    c.[column_id]

    SET @sql = N'SELECT t.[application_id_static] AS [app_tid], a.[identifier], t.[sticky_application_id_static] AS [app_sid],
            ISNULL(t.[product_name_static], N'''') AS [prod], ISNULL(t.[manufacturer_static], N'''') AS [manu],
            ISNULL(t.[version_static], N'''') AS [ver], ISNULL(t.[source_static], N'''') AS [src], t.[complexity_static] AS [app_comp_rag],
            t.[status_static] AS [sticky_app_state], t.[after_action_static] AS [max_post_action_rag],
            t.[action_complexity_static] AS [max_act_comp_rag]' + @actions + N', ' + @total + N' AS [TOTAL],
            t.[before_action_static] AS [Before Action]
        FROM ' + @table + N' AS t
        LEFT JOIN [dbo].[asm_application] AS a ON a.[application_id] = t.[application_id_static]
        WHERE ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@post_image_id, -1)
        AND (t.[user_id_static] IS NULL OR t.[user_id_static] = @user_id)
        ORDER BY t.[after_action_static] DESC, t.[product_name_static]'
    EXEC sp_executesql @sql, N'@user_id INT, @pre_image_id INT, @post_image_id INT',
        @user_id = @user_id, @pre_image_id = @pre_image_id, @post_image_id = @post_image_id
END
GO

-- A page of the module's assessment by action (ReportingRepositoryAdmin.FillActionReportData): the rows of
-- repository_assessment_action_<module> for the user's selection, filtered and sorted as asked, page @page_number of
-- @page_size rows; then how many rows there are.
IF OBJECT_ID(N'[dbo].[get_assessment_action]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_assessment_action]
GO
CREATE PROCEDURE [dbo].[get_assessment_action]
    @identifier NVARCHAR(128),
    @customReportID INT,
    @userID INT,
    @preImageID INT,
    @imageID INT,
    @sort NVARCHAR(1000),
    @filter NVARCHAR(1000),
    @page_number INT,
    @page_size INT,
    @selectionId INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_action_' + @identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    EXEC [dbo].[repository_assessment_page] @table, N't.[before_action_static] AS [module_rag], t.[after_action_static] AS [max_post_action_rag]', N'[max_post_action_rag] DESC, [product_name]',
        @userID, @preImageID, @imageID, @sort, @filter, @page_number, @page_size, @selectionId
END
GO

-- The estate view (ReportingRepositoryAdmin.FillEstateViewReportData): the module's rows of repository_estate_view for an
-- image (each application's triggered rules with their RAGs and actions), sorted by the column @sortBy names.
IF OBJECT_ID(N'[dbo].[get_estate_view]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_estate_view]
GO
CREATE PROCEDURE [dbo].[get_estate_view]
    @locale_id INT,
    @identifier NVARCHAR(128),
    @custom_report_id INT,
    @pre_image_id INT,
    @image_id INT,
    @sort_by NVARCHAR(128)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @order NVARCHAR(200) = CASE WHEN COL_LENGTH(N'[dbo].[repository_estate_view]', @sort_by) IS NOT NULL THEN QUOTENAME(@sort_by)
                                        ELSE N'[application_name_static]' END
    DECLARE @sql NVARCHAR(MAX) = N'SELECT ev.* FROM [dbo].[repository_estate_view] AS ev
        WHERE ev.[rule_module_identifier_static] = @identifier
        AND ISNULL(ev.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(ev.[image_id_static], -1) = ISNULL(@image_id, -1)
        ORDER BY ev.' + @order + N', ev.[rule_identifier_static]'
    EXEC sp_executesql @sql, N'@identifier NVARCHAR(128), @pre_image_id INT, @image_id INT',
        @identifier = @identifier, @pre_image_id = @pre_image_id, @image_id = @image_id
END
GO

-- The pivot by action (ReportingRepositoryAdmin.FillPivotActionViewReportData): the module's actions for an image
-- (repository_pivot_action, the user's rows or everyone's), sorted by the column @sort_by names, then the applications of
-- the user's selection each action touches.
IF OBJECT_ID(N'[dbo].[get_pivot_action]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_pivot_action]
GO
CREATE PROCEDURE [dbo].[get_pivot_action]
    @pre_image_id INT,
    @image_id INT,
    @identifier NVARCHAR(128),
    @user_id INT,
    @sort_by NVARCHAR(128),
    @selection_id INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @order NVARCHAR(200) = CASE WHEN COL_LENGTH(N'[dbo].[repository_pivot_action]', @sort_by) IS NOT NULL THEN QUOTENAME(@sort_by)
                                        ELSE N'[action_rag_static] DESC' END
    DECLARE @sql NVARCHAR(MAX) = N'SELECT pa.* FROM [dbo].[repository_pivot_action] AS pa
        WHERE pa.[module_identifier_static] = @identifier AND (pa.[user_id_static] IS NULL OR pa.[user_id_static] = @user_id)
        AND ISNULL(pa.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(pa.[image_id_static], -1) = ISNULL(@image_id, -1)
        ORDER BY pa.' + @order + N', pa.[action_name_static], pa.[sub_action_name_static]'
    EXEC sp_executesql @sql, N'@identifier NVARCHAR(128), @user_id INT, @pre_image_id INT, @image_id INT',
        @identifier = @identifier, @user_id = @user_id, @pre_image_id = @pre_image_id, @image_id = @image_id

    SELECT      paa.[pivot_action_id_static], s.[sticky_application_id_static], s.[application_name_static], s.[manufacturer_static],
                s.[version_static]
    FROM        [dbo].[repository_pivot_action] AS pa
    INNER JOIN  [dbo].[repository_pivot_action_application] AS paa ON paa.[pivot_action_id_static] = pa.[pivot_action_id_static]
    INNER JOIN  [dbo].[repository_application_summary] AS s ON s.[application_summary_id_static] = paa.[application_summary_id_static]
    WHERE       pa.[module_identifier_static] = @identifier AND (pa.[user_id_static] IS NULL OR pa.[user_id_static] = @user_id)
    AND         ISNULL(pa.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(pa.[image_id_static], -1) = ISNULL(@image_id, -1)
    AND         s.[sticky_application_id_static] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                                     WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id)
    ORDER BY    paa.[pivot_action_id_static], s.[application_name_static]
END
GO

-- The pivot by issue (ReportingRepositoryAdmin.FillPivotViewReportData): the module's triggered rules for an image
-- (repository_pivot_issue, the user's rows or everyone's) with the rule's name in the language @lcid, sorted by the
-- column @sort_by names, then the applications of the user's selection each rule was triggered by.
IF OBJECT_ID(N'[dbo].[get_pivot_issue]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_pivot_issue]
GO
CREATE PROCEDURE [dbo].[get_pivot_issue]
    @pre_image_id INT,
    @image_id INT,
    @identifier NVARCHAR(128),
    @user_id INT,
    @sort_by NVARCHAR(128),
    @selection_id INT,
    @lcid INT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @order NVARCHAR(200) = CASE WHEN COL_LENGTH(N'[dbo].[repository_pivot_issue]', @sort_by) IS NOT NULL THEN QUOTENAME(@sort_by)
                                        ELSE N'[rag_static] DESC' END
    DECLARE @sql NVARCHAR(MAX) = N'SELECT pi.*, ISNULL(rl.[name], pi.[rule_name_static]) AS [rule_name]
        FROM [dbo].[repository_pivot_issue] AS pi
        LEFT JOIN [dbo].[asm_rule_module] AS m ON m.[identifier] = pi.[module_identifier_static]
        LEFT JOIN [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id] AND g.[identifier] = pi.[rule_group_identifier_static]
        LEFT JOIN [dbo].[fn_asm_rule_localized](@lcid) AS rl ON rl.[rule_group_id] = g.[rule_group_id] AND rl.[identifier] = pi.[rule_identifier_static]
        WHERE pi.[module_identifier_static] = @identifier AND (pi.[user_id_static] IS NULL OR pi.[user_id_static] = @user_id)
        AND ISNULL(pi.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(pi.[image_id_static], -1) = ISNULL(@image_id, -1)
        ORDER BY pi.' + @order + N', pi.[rule_identifier_static]'
    EXEC sp_executesql @sql, N'@identifier NVARCHAR(128), @user_id INT, @pre_image_id INT, @image_id INT, @lcid INT',
        @identifier = @identifier, @user_id = @user_id, @pre_image_id = @pre_image_id, @image_id = @image_id, @lcid = @lcid

    SELECT      pia.[pivot_issue_id_static], s.[sticky_application_id_static], s.[application_name_static], s.[manufacturer_static],
                s.[version_static]
    FROM        [dbo].[repository_pivot_issue] AS pi
    INNER JOIN  [dbo].[repository_pivot_issue_application] AS pia ON pia.[pivot_issue_id_static] = pi.[pivot_issue_id_static]
    INNER JOIN  [dbo].[repository_application_summary] AS s ON s.[application_summary_id_static] = pia.[application_summary_id_static]
    WHERE       pi.[module_identifier_static] = @identifier AND (pi.[user_id_static] IS NULL OR pi.[user_id_static] = @user_id)
    AND         ISNULL(pi.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(pi.[image_id_static], -1) = ISNULL(@image_id, -1)
    AND         s.[sticky_application_id_static] IN (SELECT sel.[application_id] FROM [dbo].[prod_product_user_selected_application] AS sel
                                                     WHERE sel.[user_id] = @user_id AND sel.[selection_id] = @selection_id)
    ORDER BY    pia.[pivot_issue_id_static], s.[application_name_static]
END
GO

-- The estate pie chart (044 Chart.GetRagChartPieData): how many of the module's applications stand at each customised RAG
-- for an image (rag -1: not analysed, 99: locked; countofcst).
IF OBJECT_ID(N'[dbo].[get_estate_pie_chart_cst]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[get_estate_pie_chart_cst]
GO
CREATE PROCEDURE [dbo].[get_estate_pie_chart_cst]
    @pre_image_id INT,
    @image_id INT,
    @custom_report_id INT,
    @module_identifier NVARCHAR(128)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @table NVARCHAR(300) = N'[dbo].' + QUOTENAME(N'repository_assessment_application_' + @module_identifier)
    IF OBJECT_ID(@table, N'U') IS NULL RETURN
    DECLARE @sql NVARCHAR(MAX) = N'SELECT CASE WHEN t.[customised_risk_static] = 150 THEN -1 ELSE t.[customised_risk_static] END AS [rag],
            COUNT(DISTINCT t.[sticky_application_id_static]) AS [countofcst]
        FROM ' + @table + N' AS t
        WHERE ISNULL(t.[pre_image_id_static], -1) = ISNULL(@pre_image_id, -1) AND ISNULL(t.[image_id_static], -1) = ISNULL(@image_id, -1)
        GROUP BY CASE WHEN t.[customised_risk_static] = 150 THEN -1 ELSE t.[customised_risk_static] END'
    EXEC sp_executesql @sql, N'@pre_image_id INT, @image_id INT', @pre_image_id = @pre_image_id, @image_id = @image_id
END
GO

-- The generic data (044 GenericDataProcessor, the AD/ConfigMgr import's MoeDataProcessor): the source of an import by
-- its name and instance (made where there is none; its version kept), its id returned.
IF OBJECT_ID(N'[dbo].[add_generic_data_source]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[add_generic_data_source]
GO
CREATE PROCEDURE [dbo].[add_generic_data_source]
    @name NVARCHAR(MAX),
    @instance NVARCHAR(MAX) = NULL,
    @version NVARCHAR(50) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @source_id INT
    SELECT  @source_id = [source_id]
    FROM    [dbo].[gen_entity_source]
    WHERE   [name] = @name AND ([instance] = @instance OR ([instance] IS NULL AND @instance IS NULL))
    IF @source_id IS NULL
    BEGIN
        INSERT INTO [dbo].[gen_entity_source] ([name], [instance], [version]) VALUES (@name, @instance, @version)
        SET @source_id = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE [dbo].[gen_entity_source] SET [version] = @version WHERE [source_id] = @source_id
    RETURN @source_id
END
GO

-- An entity of a source with up to 20 of its values (GenericDataProcessor.AddEntityValues): the entity is made where
-- @entity_id is NULL, its type (@type_id, else found or made by the name @type) and its id going back; each value N names
-- its value by @value_name_idN or by the name @value_nameN (found or made, its id going back) and holds its data as a
-- string, a number, date or flag (variant) or bytes, with the DbType it was sent as.
IF OBJECT_ID(N'[dbo].[add_generic_data_entity]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[add_generic_data_entity]
GO
CREATE PROCEDURE [dbo].[add_generic_data_entity]
    @entity_id BIGINT = NULL OUTPUT,
    @source_id INT,
    @type_id INT = NULL OUTPUT,
    @type NVARCHAR(MAX) = NULL,
    @value_name_id0 BIGINT = NULL OUTPUT, @value_name0 NVARCHAR(MAX) = NULL, @value_data_string0 NVARCHAR(MAX) = NULL,
        @value_data_variant0 SQL_VARIANT = NULL, @value_data_binary0 VARBINARY(MAX) = NULL, @value_type_id0 INT = NULL,
    @value_name_id1 BIGINT = NULL OUTPUT, @value_name1 NVARCHAR(MAX) = NULL, @value_data_string1 NVARCHAR(MAX) = NULL,
        @value_data_variant1 SQL_VARIANT = NULL, @value_data_binary1 VARBINARY(MAX) = NULL, @value_type_id1 INT = NULL,
    @value_name_id2 BIGINT = NULL OUTPUT, @value_name2 NVARCHAR(MAX) = NULL, @value_data_string2 NVARCHAR(MAX) = NULL,
        @value_data_variant2 SQL_VARIANT = NULL, @value_data_binary2 VARBINARY(MAX) = NULL, @value_type_id2 INT = NULL,
    @value_name_id3 BIGINT = NULL OUTPUT, @value_name3 NVARCHAR(MAX) = NULL, @value_data_string3 NVARCHAR(MAX) = NULL,
        @value_data_variant3 SQL_VARIANT = NULL, @value_data_binary3 VARBINARY(MAX) = NULL, @value_type_id3 INT = NULL,
    @value_name_id4 BIGINT = NULL OUTPUT, @value_name4 NVARCHAR(MAX) = NULL, @value_data_string4 NVARCHAR(MAX) = NULL,
        @value_data_variant4 SQL_VARIANT = NULL, @value_data_binary4 VARBINARY(MAX) = NULL, @value_type_id4 INT = NULL,
    @value_name_id5 BIGINT = NULL OUTPUT, @value_name5 NVARCHAR(MAX) = NULL, @value_data_string5 NVARCHAR(MAX) = NULL,
        @value_data_variant5 SQL_VARIANT = NULL, @value_data_binary5 VARBINARY(MAX) = NULL, @value_type_id5 INT = NULL,
    @value_name_id6 BIGINT = NULL OUTPUT, @value_name6 NVARCHAR(MAX) = NULL, @value_data_string6 NVARCHAR(MAX) = NULL,
        @value_data_variant6 SQL_VARIANT = NULL, @value_data_binary6 VARBINARY(MAX) = NULL, @value_type_id6 INT = NULL,
    @value_name_id7 BIGINT = NULL OUTPUT, @value_name7 NVARCHAR(MAX) = NULL, @value_data_string7 NVARCHAR(MAX) = NULL,
        @value_data_variant7 SQL_VARIANT = NULL, @value_data_binary7 VARBINARY(MAX) = NULL, @value_type_id7 INT = NULL,
    @value_name_id8 BIGINT = NULL OUTPUT, @value_name8 NVARCHAR(MAX) = NULL, @value_data_string8 NVARCHAR(MAX) = NULL,
        @value_data_variant8 SQL_VARIANT = NULL, @value_data_binary8 VARBINARY(MAX) = NULL, @value_type_id8 INT = NULL,
    @value_name_id9 BIGINT = NULL OUTPUT, @value_name9 NVARCHAR(MAX) = NULL, @value_data_string9 NVARCHAR(MAX) = NULL,
        @value_data_variant9 SQL_VARIANT = NULL, @value_data_binary9 VARBINARY(MAX) = NULL, @value_type_id9 INT = NULL,
    @value_name_id10 BIGINT = NULL OUTPUT, @value_name10 NVARCHAR(MAX) = NULL, @value_data_string10 NVARCHAR(MAX) = NULL,
        @value_data_variant10 SQL_VARIANT = NULL, @value_data_binary10 VARBINARY(MAX) = NULL, @value_type_id10 INT = NULL,
    @value_name_id11 BIGINT = NULL OUTPUT, @value_name11 NVARCHAR(MAX) = NULL, @value_data_string11 NVARCHAR(MAX) = NULL,
        @value_data_variant11 SQL_VARIANT = NULL, @value_data_binary11 VARBINARY(MAX) = NULL, @value_type_id11 INT = NULL,
    @value_name_id12 BIGINT = NULL OUTPUT, @value_name12 NVARCHAR(MAX) = NULL, @value_data_string12 NVARCHAR(MAX) = NULL,
        @value_data_variant12 SQL_VARIANT = NULL, @value_data_binary12 VARBINARY(MAX) = NULL, @value_type_id12 INT = NULL,
    @value_name_id13 BIGINT = NULL OUTPUT, @value_name13 NVARCHAR(MAX) = NULL, @value_data_string13 NVARCHAR(MAX) = NULL,
        @value_data_variant13 SQL_VARIANT = NULL, @value_data_binary13 VARBINARY(MAX) = NULL, @value_type_id13 INT = NULL,
    @value_name_id14 BIGINT = NULL OUTPUT, @value_name14 NVARCHAR(MAX) = NULL, @value_data_string14 NVARCHAR(MAX) = NULL,
        @value_data_variant14 SQL_VARIANT = NULL, @value_data_binary14 VARBINARY(MAX) = NULL, @value_type_id14 INT = NULL,
    @value_name_id15 BIGINT = NULL OUTPUT, @value_name15 NVARCHAR(MAX) = NULL, @value_data_string15 NVARCHAR(MAX) = NULL,
        @value_data_variant15 SQL_VARIANT = NULL, @value_data_binary15 VARBINARY(MAX) = NULL, @value_type_id15 INT = NULL,
    @value_name_id16 BIGINT = NULL OUTPUT, @value_name16 NVARCHAR(MAX) = NULL, @value_data_string16 NVARCHAR(MAX) = NULL,
        @value_data_variant16 SQL_VARIANT = NULL, @value_data_binary16 VARBINARY(MAX) = NULL, @value_type_id16 INT = NULL,
    @value_name_id17 BIGINT = NULL OUTPUT, @value_name17 NVARCHAR(MAX) = NULL, @value_data_string17 NVARCHAR(MAX) = NULL,
        @value_data_variant17 SQL_VARIANT = NULL, @value_data_binary17 VARBINARY(MAX) = NULL, @value_type_id17 INT = NULL,
    @value_name_id18 BIGINT = NULL OUTPUT, @value_name18 NVARCHAR(MAX) = NULL, @value_data_string18 NVARCHAR(MAX) = NULL,
        @value_data_variant18 SQL_VARIANT = NULL, @value_data_binary18 VARBINARY(MAX) = NULL, @value_type_id18 INT = NULL,
    @value_name_id19 BIGINT = NULL OUTPUT, @value_name19 NVARCHAR(MAX) = NULL, @value_data_string19 NVARCHAR(MAX) = NULL,
        @value_data_variant19 SQL_VARIANT = NULL, @value_data_binary19 VARBINARY(MAX) = NULL, @value_type_id19 INT = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF @type_id IS NULL
    BEGIN
        SELECT @type_id = [type_id] FROM [dbo].[gen_entity_type] WHERE [name] = @type
        IF @type_id IS NULL
        BEGIN
            INSERT INTO [dbo].[gen_entity_type] ([name]) VALUES (@type)
            SET @type_id = SCOPE_IDENTITY()
        END
    END
    IF @entity_id IS NULL
    BEGIN
        INSERT INTO [dbo].[gen_entity] ([type_id], [source_id]) VALUES (@type_id, @source_id)
        SET @entity_id = SCOPE_IDENTITY()
    END

    DECLARE @values TABLE ([n] INT, [value_name_id] BIGINT, [name] NVARCHAR(MAX), [data_string] NVARCHAR(MAX), [data_variant] SQL_VARIANT, [data_binary] VARBINARY(MAX), [value_type_id] INT)
    INSERT INTO @values VALUES
        (0, @value_name_id0, @value_name0, @value_data_string0, @value_data_variant0, @value_data_binary0, @value_type_id0),
        (1, @value_name_id1, @value_name1, @value_data_string1, @value_data_variant1, @value_data_binary1, @value_type_id1),
        (2, @value_name_id2, @value_name2, @value_data_string2, @value_data_variant2, @value_data_binary2, @value_type_id2),
        (3, @value_name_id3, @value_name3, @value_data_string3, @value_data_variant3, @value_data_binary3, @value_type_id3),
        (4, @value_name_id4, @value_name4, @value_data_string4, @value_data_variant4, @value_data_binary4, @value_type_id4),
        (5, @value_name_id5, @value_name5, @value_data_string5, @value_data_variant5, @value_data_binary5, @value_type_id5),
        (6, @value_name_id6, @value_name6, @value_data_string6, @value_data_variant6, @value_data_binary6, @value_type_id6),
        (7, @value_name_id7, @value_name7, @value_data_string7, @value_data_variant7, @value_data_binary7, @value_type_id7),
        (8, @value_name_id8, @value_name8, @value_data_string8, @value_data_variant8, @value_data_binary8, @value_type_id8),
        (9, @value_name_id9, @value_name9, @value_data_string9, @value_data_variant9, @value_data_binary9, @value_type_id9),
        (10, @value_name_id10, @value_name10, @value_data_string10, @value_data_variant10, @value_data_binary10, @value_type_id10),
        (11, @value_name_id11, @value_name11, @value_data_string11, @value_data_variant11, @value_data_binary11, @value_type_id11),
        (12, @value_name_id12, @value_name12, @value_data_string12, @value_data_variant12, @value_data_binary12, @value_type_id12),
        (13, @value_name_id13, @value_name13, @value_data_string13, @value_data_variant13, @value_data_binary13, @value_type_id13),
        (14, @value_name_id14, @value_name14, @value_data_string14, @value_data_variant14, @value_data_binary14, @value_type_id14),
        (15, @value_name_id15, @value_name15, @value_data_string15, @value_data_variant15, @value_data_binary15, @value_type_id15),
        (16, @value_name_id16, @value_name16, @value_data_string16, @value_data_variant16, @value_data_binary16, @value_type_id16),
        (17, @value_name_id17, @value_name17, @value_data_string17, @value_data_variant17, @value_data_binary17, @value_type_id17),
        (18, @value_name_id18, @value_name18, @value_data_string18, @value_data_variant18, @value_data_binary18, @value_type_id18),
        (19, @value_name_id19, @value_name19, @value_data_string19, @value_data_variant19, @value_data_binary19, @value_type_id19)
    DELETE FROM @values WHERE [value_name_id] IS NULL AND [name] IS NULL

    INSERT INTO [dbo].[gen_value_name] ([name])
    SELECT DISTINCT v.[name] FROM @values AS v
    WHERE v.[value_name_id] IS NULL AND NOT EXISTS (SELECT * FROM [dbo].[gen_value_name] AS t WHERE t.[name] = v.[name])
    UPDATE v SET v.[value_name_id] = t.[value_name_id]
    FROM @values AS v INNER JOIN [dbo].[gen_value_name] AS t ON t.[name] = v.[name]
    WHERE v.[value_name_id] IS NULL

    INSERT INTO [dbo].[gen_entity_value] ([entity_id], [value_name_id], [value_type_id], [data_string], [data_variant], [data_binary])
    SELECT @entity_id, [value_name_id], [value_type_id], [data_string], [data_variant], [data_binary] FROM @values ORDER BY [n]

    SELECT @value_name_id0 = [value_name_id] FROM @values WHERE [n] = 0
    SELECT @value_name_id1 = [value_name_id] FROM @values WHERE [n] = 1
    SELECT @value_name_id2 = [value_name_id] FROM @values WHERE [n] = 2
    SELECT @value_name_id3 = [value_name_id] FROM @values WHERE [n] = 3
    SELECT @value_name_id4 = [value_name_id] FROM @values WHERE [n] = 4
    SELECT @value_name_id5 = [value_name_id] FROM @values WHERE [n] = 5
    SELECT @value_name_id6 = [value_name_id] FROM @values WHERE [n] = 6
    SELECT @value_name_id7 = [value_name_id] FROM @values WHERE [n] = 7
    SELECT @value_name_id8 = [value_name_id] FROM @values WHERE [n] = 8
    SELECT @value_name_id9 = [value_name_id] FROM @values WHERE [n] = 9
    SELECT @value_name_id10 = [value_name_id] FROM @values WHERE [n] = 10
    SELECT @value_name_id11 = [value_name_id] FROM @values WHERE [n] = 11
    SELECT @value_name_id12 = [value_name_id] FROM @values WHERE [n] = 12
    SELECT @value_name_id13 = [value_name_id] FROM @values WHERE [n] = 13
    SELECT @value_name_id14 = [value_name_id] FROM @values WHERE [n] = 14
    SELECT @value_name_id15 = [value_name_id] FROM @values WHERE [n] = 15
    SELECT @value_name_id16 = [value_name_id] FROM @values WHERE [n] = 16
    SELECT @value_name_id17 = [value_name_id] FROM @values WHERE [n] = 17
    SELECT @value_name_id18 = [value_name_id] FROM @values WHERE [n] = 18
    SELECT @value_name_id19 = [value_name_id] FROM @values WHERE [n] = 19
END
GO

-- Up to 20 relations between entities (GenericDataProcessor.FlushRelations): relation N is named by @name_idN or by the
-- name @nameN (found or made, its id going back) and goes from @src_entity_idN to @dst_entity_idN, made by the entity
-- @entity_idN where one is given; a relation already held is not added again.
IF OBJECT_ID(N'[dbo].[add_generic_data_relation]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[add_generic_data_relation]
GO
CREATE PROCEDURE [dbo].[add_generic_data_relation]
    @name_id0 INT = NULL OUTPUT, @name0 NVARCHAR(MAX) = NULL, @src_entity_id0 BIGINT = NULL, @dst_entity_id0 BIGINT = NULL, @entity_id0 BIGINT = NULL,
    @name_id1 INT = NULL OUTPUT, @name1 NVARCHAR(MAX) = NULL, @src_entity_id1 BIGINT = NULL, @dst_entity_id1 BIGINT = NULL, @entity_id1 BIGINT = NULL,
    @name_id2 INT = NULL OUTPUT, @name2 NVARCHAR(MAX) = NULL, @src_entity_id2 BIGINT = NULL, @dst_entity_id2 BIGINT = NULL, @entity_id2 BIGINT = NULL,
    @name_id3 INT = NULL OUTPUT, @name3 NVARCHAR(MAX) = NULL, @src_entity_id3 BIGINT = NULL, @dst_entity_id3 BIGINT = NULL, @entity_id3 BIGINT = NULL,
    @name_id4 INT = NULL OUTPUT, @name4 NVARCHAR(MAX) = NULL, @src_entity_id4 BIGINT = NULL, @dst_entity_id4 BIGINT = NULL, @entity_id4 BIGINT = NULL,
    @name_id5 INT = NULL OUTPUT, @name5 NVARCHAR(MAX) = NULL, @src_entity_id5 BIGINT = NULL, @dst_entity_id5 BIGINT = NULL, @entity_id5 BIGINT = NULL,
    @name_id6 INT = NULL OUTPUT, @name6 NVARCHAR(MAX) = NULL, @src_entity_id6 BIGINT = NULL, @dst_entity_id6 BIGINT = NULL, @entity_id6 BIGINT = NULL,
    @name_id7 INT = NULL OUTPUT, @name7 NVARCHAR(MAX) = NULL, @src_entity_id7 BIGINT = NULL, @dst_entity_id7 BIGINT = NULL, @entity_id7 BIGINT = NULL,
    @name_id8 INT = NULL OUTPUT, @name8 NVARCHAR(MAX) = NULL, @src_entity_id8 BIGINT = NULL, @dst_entity_id8 BIGINT = NULL, @entity_id8 BIGINT = NULL,
    @name_id9 INT = NULL OUTPUT, @name9 NVARCHAR(MAX) = NULL, @src_entity_id9 BIGINT = NULL, @dst_entity_id9 BIGINT = NULL, @entity_id9 BIGINT = NULL,
    @name_id10 INT = NULL OUTPUT, @name10 NVARCHAR(MAX) = NULL, @src_entity_id10 BIGINT = NULL, @dst_entity_id10 BIGINT = NULL, @entity_id10 BIGINT = NULL,
    @name_id11 INT = NULL OUTPUT, @name11 NVARCHAR(MAX) = NULL, @src_entity_id11 BIGINT = NULL, @dst_entity_id11 BIGINT = NULL, @entity_id11 BIGINT = NULL,
    @name_id12 INT = NULL OUTPUT, @name12 NVARCHAR(MAX) = NULL, @src_entity_id12 BIGINT = NULL, @dst_entity_id12 BIGINT = NULL, @entity_id12 BIGINT = NULL,
    @name_id13 INT = NULL OUTPUT, @name13 NVARCHAR(MAX) = NULL, @src_entity_id13 BIGINT = NULL, @dst_entity_id13 BIGINT = NULL, @entity_id13 BIGINT = NULL,
    @name_id14 INT = NULL OUTPUT, @name14 NVARCHAR(MAX) = NULL, @src_entity_id14 BIGINT = NULL, @dst_entity_id14 BIGINT = NULL, @entity_id14 BIGINT = NULL,
    @name_id15 INT = NULL OUTPUT, @name15 NVARCHAR(MAX) = NULL, @src_entity_id15 BIGINT = NULL, @dst_entity_id15 BIGINT = NULL, @entity_id15 BIGINT = NULL,
    @name_id16 INT = NULL OUTPUT, @name16 NVARCHAR(MAX) = NULL, @src_entity_id16 BIGINT = NULL, @dst_entity_id16 BIGINT = NULL, @entity_id16 BIGINT = NULL,
    @name_id17 INT = NULL OUTPUT, @name17 NVARCHAR(MAX) = NULL, @src_entity_id17 BIGINT = NULL, @dst_entity_id17 BIGINT = NULL, @entity_id17 BIGINT = NULL,
    @name_id18 INT = NULL OUTPUT, @name18 NVARCHAR(MAX) = NULL, @src_entity_id18 BIGINT = NULL, @dst_entity_id18 BIGINT = NULL, @entity_id18 BIGINT = NULL,
    @name_id19 INT = NULL OUTPUT, @name19 NVARCHAR(MAX) = NULL, @src_entity_id19 BIGINT = NULL, @dst_entity_id19 BIGINT = NULL, @entity_id19 BIGINT = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @relations TABLE ([n] INT, [name_id] INT, [name] NVARCHAR(MAX), [src_entity_id] BIGINT, [dst_entity_id] BIGINT, [entity_id] BIGINT)
    INSERT INTO @relations VALUES
        (0, @name_id0, @name0, @src_entity_id0, @dst_entity_id0, @entity_id0),
        (1, @name_id1, @name1, @src_entity_id1, @dst_entity_id1, @entity_id1),
        (2, @name_id2, @name2, @src_entity_id2, @dst_entity_id2, @entity_id2),
        (3, @name_id3, @name3, @src_entity_id3, @dst_entity_id3, @entity_id3),
        (4, @name_id4, @name4, @src_entity_id4, @dst_entity_id4, @entity_id4),
        (5, @name_id5, @name5, @src_entity_id5, @dst_entity_id5, @entity_id5),
        (6, @name_id6, @name6, @src_entity_id6, @dst_entity_id6, @entity_id6),
        (7, @name_id7, @name7, @src_entity_id7, @dst_entity_id7, @entity_id7),
        (8, @name_id8, @name8, @src_entity_id8, @dst_entity_id8, @entity_id8),
        (9, @name_id9, @name9, @src_entity_id9, @dst_entity_id9, @entity_id9),
        (10, @name_id10, @name10, @src_entity_id10, @dst_entity_id10, @entity_id10),
        (11, @name_id11, @name11, @src_entity_id11, @dst_entity_id11, @entity_id11),
        (12, @name_id12, @name12, @src_entity_id12, @dst_entity_id12, @entity_id12),
        (13, @name_id13, @name13, @src_entity_id13, @dst_entity_id13, @entity_id13),
        (14, @name_id14, @name14, @src_entity_id14, @dst_entity_id14, @entity_id14),
        (15, @name_id15, @name15, @src_entity_id15, @dst_entity_id15, @entity_id15),
        (16, @name_id16, @name16, @src_entity_id16, @dst_entity_id16, @entity_id16),
        (17, @name_id17, @name17, @src_entity_id17, @dst_entity_id17, @entity_id17),
        (18, @name_id18, @name18, @src_entity_id18, @dst_entity_id18, @entity_id18),
        (19, @name_id19, @name19, @src_entity_id19, @dst_entity_id19, @entity_id19)
    DELETE FROM @relations WHERE [src_entity_id] IS NULL OR [dst_entity_id] IS NULL

    INSERT INTO [dbo].[gen_relation_name] ([name])
    SELECT DISTINCT r.[name] FROM @relations AS r
    WHERE r.[name_id] IS NULL AND NOT EXISTS (SELECT * FROM [dbo].[gen_relation_name] AS t WHERE t.[name] = r.[name])
    UPDATE r SET r.[name_id] = t.[name_id]
    FROM @relations AS r INNER JOIN [dbo].[gen_relation_name] AS t ON t.[name] = r.[name]
    WHERE r.[name_id] IS NULL

    INSERT INTO [dbo].[gen_entity_relation] ([name_id], [src_entity_id], [dst_entity_id], [entity_id])
    SELECT r.[name_id], r.[src_entity_id], r.[dst_entity_id], r.[entity_id] FROM @relations AS r
    WHERE NOT EXISTS (SELECT * FROM [dbo].[gen_entity_relation] AS t WHERE t.[name_id] = r.[name_id]
                      AND t.[src_entity_id] = r.[src_entity_id] AND t.[dst_entity_id] = r.[dst_entity_id])
    ORDER BY r.[n]

    SELECT @name_id0 = [name_id] FROM @relations WHERE [n] = 0
    SELECT @name_id1 = [name_id] FROM @relations WHERE [n] = 1
    SELECT @name_id2 = [name_id] FROM @relations WHERE [n] = 2
    SELECT @name_id3 = [name_id] FROM @relations WHERE [n] = 3
    SELECT @name_id4 = [name_id] FROM @relations WHERE [n] = 4
    SELECT @name_id5 = [name_id] FROM @relations WHERE [n] = 5
    SELECT @name_id6 = [name_id] FROM @relations WHERE [n] = 6
    SELECT @name_id7 = [name_id] FROM @relations WHERE [n] = 7
    SELECT @name_id8 = [name_id] FROM @relations WHERE [n] = 8
    SELECT @name_id9 = [name_id] FROM @relations WHERE [n] = 9
    SELECT @name_id10 = [name_id] FROM @relations WHERE [n] = 10
    SELECT @name_id11 = [name_id] FROM @relations WHERE [n] = 11
    SELECT @name_id12 = [name_id] FROM @relations WHERE [n] = 12
    SELECT @name_id13 = [name_id] FROM @relations WHERE [n] = 13
    SELECT @name_id14 = [name_id] FROM @relations WHERE [n] = 14
    SELECT @name_id15 = [name_id] FROM @relations WHERE [n] = 15
    SELECT @name_id16 = [name_id] FROM @relations WHERE [n] = 16
    SELECT @name_id17 = [name_id] FROM @relations WHERE [n] = 17
    SELECT @name_id18 = [name_id] FROM @relations WHERE [n] = 18
    SELECT @name_id19 = [name_id] FROM @relations WHERE [n] = 19
END
GO
