-- The views the code reads by name.

-- The applications' attribute values with their attributes (004 Report, AllAppIssueDetails; the reports' Attributes
-- tables, read by Remediation.GetAppAttributes).
IF OBJECT_ID(N'[dbo].[vw_application_attributes]', N'V') IS NOT NULL
    DROP VIEW [dbo].[vw_application_attributes]
GO
CREATE VIEW [dbo].[vw_application_attributes]
AS
    SELECT      v.[sticky_application_id], a.[attribute_id], a.[unique_identifier], a.[is_system], a.[name], a.[data_type],
                a.[module_dependant], a.[locked], a.[show_in_applist], a.[show_in_overview], a.[show_in_issues_action],
                a.[show_in_remediation], a.[order], v.[module_id], v.[text_value], v.[float_value], v.[date_value],
                v.[boolean_value], v.[pick_value_id], v.[rag_value]
    FROM        [dbo].[atr_application_attribute] AS v
    INNER JOIN  [dbo].[atr_attribute] AS a ON a.[attribute_id] = v.[attribute_id]
GO

-- The rules' customised RAGs: a rule customisation of its module's active report customisation (asm_report_customisation
-- of the module, 044 ReportCustomisation), with whether it hides the rule.
IF OBJECT_ID(N'[dbo].[vw_rule_customisation]', N'V') IS NOT NULL
    DROP VIEW [dbo].[vw_rule_customisation]
GO
CREATE VIEW [dbo].[vw_rule_customisation]
AS
    SELECT      r.[rule_id], m.[rule_module_id], rc.[report_customisation_id], rc.[rag] AS [cst_rag],
                CAST(CASE WHEN ISNULL(rc.[hidden], 0) = 1 OR rc.[rule_active] = 0 THEN 1 ELSE 0 END AS BIT) AS [hidden]
    FROM        [dbo].[asm_rule_customisation] AS rc
    INNER JOIN  [dbo].[asm_report_customisation] AS c ON c.[report_customisation_id] = rc.[report_customisation_id]
                AND ISNULL(c.[rule_module_active], 1) = 1
    INNER JOIN  [dbo].[asm_rule_module] AS m ON m.[identifier] = c.[rule_module_identifier]
    INNER JOIN  [dbo].[asm_rule_group] AS g ON g.[rule_module_id] = m.[rule_module_id]
    INNER JOIN  [dbo].[asm_rule] AS r ON r.[rule_group_id] = g.[rule_group_id] AND r.[identifier] = rc.[rule_identifier]
GO
