-- Removes a rule group with its rules, their texts, OS families, versions and processing records.
DELETE FROM [dbo].[asm_rule_os_family] WHERE [rule_id] IN (SELECT [rule_id] FROM [dbo].[asm_rule] WHERE [rule_group_id] = {RULE_GROUP_ID})
DELETE FROM [dbo].[asm_rule_globalization] WHERE [rule_id] IN (SELECT [rule_id] FROM [dbo].[asm_rule] WHERE [rule_group_id] = {RULE_GROUP_ID})
DELETE FROM [dbo].[asm_rule_version] WHERE [rule_id] IN (SELECT [rule_id] FROM [dbo].[asm_rule] WHERE [rule_group_id] = {RULE_GROUP_ID})
DELETE FROM [dbo].[asm_processing_rule] WHERE [rule_id] IN (SELECT [rule_id] FROM [dbo].[asm_rule] WHERE [rule_group_id] = {RULE_GROUP_ID})
DELETE FROM [dbo].[asm_rule] WHERE [rule_group_id] = {RULE_GROUP_ID}
DELETE FROM [dbo].[asm_rule_group_globalization] WHERE [rule_group_id] = {RULE_GROUP_ID}
DELETE FROM [dbo].[asm_rule_group] WHERE [rule_group_id] = {RULE_GROUP_ID}
