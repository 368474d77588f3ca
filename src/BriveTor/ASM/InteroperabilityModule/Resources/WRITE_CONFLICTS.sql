-- The conflicts that a rule found: an application link of the type Conflict for each pair of applications
-- ({INSERT_BLOCK} holds an INSERT a pair, over @type_id and @rule_id).
DECLARE @type_id int
DECLARE @rule_id int

SELECT @type_id = [application_link_type_id] FROM [dbo].[asm_application_link_type] WHERE [name] = 'Conflict'
IF @type_id IS NULL
BEGIN
    INSERT INTO [dbo].[asm_application_link_type] ([name], [description]) VALUES ('Conflict', 'The applications hold resources that conflict with each other')
    SET @type_id = SCOPE_IDENTITY()
END

SELECT @rule_id = r.[rule_id]
FROM [dbo].[asm_rule] r
INNER JOIN [dbo].[asm_rule_group] g ON g.[rule_group_id] = r.[rule_group_id]
INNER JOIN [dbo].[asm_rule_module] m ON m.[rule_module_id] = g.[rule_module_id]
WHERE m.[identifier] = 'InteroperabilityRuleModule' AND r.[identifier] = '{RULE_IDENTIFIER}'

{INSERT_BLOCK}
