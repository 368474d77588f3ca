-- Removes a rule module with its groups, rules, their texts and OS families.
DECLARE @rule_module_id INT
SELECT @rule_module_id = [rule_module_id] FROM [dbo].[asm_rule_module] WHERE [identifier] = N'{MODULE_IDENTIFIER}'

DELETE FROM [dbo].[asm_rule_os_family] WHERE [rule_id] IN (SELECT r.[rule_id] FROM [dbo].[asm_rule] AS r INNER JOIN [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id] WHERE g.[rule_module_id] = @rule_module_id)
DELETE FROM [dbo].[asm_rule_globalization] WHERE [rule_id] IN (SELECT r.[rule_id] FROM [dbo].[asm_rule] AS r INNER JOIN [dbo].[asm_rule_group] AS g ON g.[rule_group_id] = r.[rule_group_id] WHERE g.[rule_module_id] = @rule_module_id)
DELETE FROM [dbo].[asm_rule] WHERE [rule_group_id] IN (SELECT [rule_group_id] FROM [dbo].[asm_rule_group] WHERE [rule_module_id] = @rule_module_id)
DELETE FROM [dbo].[asm_rule_group_globalization] WHERE [rule_group_id] IN (SELECT [rule_group_id] FROM [dbo].[asm_rule_group] WHERE [rule_module_id] = @rule_module_id)
DELETE FROM [dbo].[asm_rule_group] WHERE [rule_module_id] = @rule_module_id
DELETE FROM [dbo].[asm_rule_module_globalization] WHERE [rule_module_id] = @rule_module_id
DELETE FROM [dbo].[asm_rule_module_setting] WHERE [rule_module_id] = @rule_module_id
DELETE FROM [dbo].[asm_sticky_application_rule_module] WHERE [rule_module_id] = @rule_module_id
DELETE FROM [dbo].[asm_rule_module] WHERE [rule_module_id] = @rule_module_id
