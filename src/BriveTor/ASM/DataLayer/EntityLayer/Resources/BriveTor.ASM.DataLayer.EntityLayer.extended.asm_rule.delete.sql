-- Removes a rule with its texts, OS families, versions and processing records.
DELETE FROM [dbo].[asm_rule_os_family] WHERE [rule_id] = {RULE_ID}
DELETE FROM [dbo].[asm_rule_globalization] WHERE [rule_id] = {RULE_ID}
DELETE FROM [dbo].[asm_rule_version] WHERE [rule_id] = {RULE_ID}
DELETE FROM [dbo].[asm_processing_rule] WHERE [rule_id] = {RULE_ID}
DELETE FROM [dbo].[asm_rule] WHERE [rule_id] = {RULE_ID}
