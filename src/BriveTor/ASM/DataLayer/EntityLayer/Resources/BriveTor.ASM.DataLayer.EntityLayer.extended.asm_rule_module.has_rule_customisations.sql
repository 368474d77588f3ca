-- 1 when a report customisation of the module changes one of its rules, else 0.
SELECT CASE WHEN EXISTS (
    SELECT      *
    FROM        [dbo].[asm_rule_customisation] AS rc
    INNER JOIN  [dbo].[asm_report_customisation] AS c ON c.[report_customisation_id] = rc.[report_customisation_id]
    WHERE       c.[rule_module_identifier] = @identifier) THEN 1 ELSE 0 END
