-- Database.InstallRuleModules, before the rule modules are synchronised: the system's suggested actions (act_suggestion
-- rows with is_system = 1, which the action presets write again, CreateActionPresets) go; the users' own stay.
DELETE FROM [dbo].[act_suggestion] WHERE [is_system] = 1
