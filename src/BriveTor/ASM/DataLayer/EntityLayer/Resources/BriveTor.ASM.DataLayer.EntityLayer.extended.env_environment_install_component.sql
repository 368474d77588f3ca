-- Removes what the applications {APP_IDS} (transient ids) put into the environment's install component records.
DELETE FROM [dbo].[env_environment_install_component] WHERE [environment_id] = {ENV_ID} AND [app_tid] IN ({APP_IDS})
