-- The conflicts that a rule found before between the analysed applications ({APP_IDS}) and others.
DELETE FROM [dbo].[asm_application_link]
WHERE [rule_id] IN (SELECT r.[rule_id]
                    FROM [dbo].[asm_rule] r
                    INNER JOIN [dbo].[asm_rule_group] g ON g.[rule_group_id] = r.[rule_group_id]
                    INNER JOIN [dbo].[asm_rule_module] m ON m.[rule_module_id] = g.[rule_module_id]
                    WHERE m.[identifier] = 'InteroperabilityRuleModule' AND r.[identifier] = '{RULE_IDENTIFIER}')
  AND ([lhs_application_id] IN ({APP_IDS}) OR [rhs_application_id] IN ({APP_IDS}))
