-- A reloaded application keeps the alias (fingerprint) of the one it replaces.
UPDATE [dbo].[fin_fingerprint] SET [application_id] = {NEW_APP_TID} WHERE [application_id] = {OLD_APP_TID}
