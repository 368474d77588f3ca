-- Removes what the applications {APP_IDS} (transient ids) put into the environment's install registry records.
DELETE FROM [dbo].[env_environment_install_registry] WHERE [environment_id] = {ENV_ID} AND [app_tid] IN ({APP_IDS})
