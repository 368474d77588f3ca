UPDATE [dbo].[fin_fingerprint] SET [product_id] = NULL WHERE [sticky_application_id] = {APP_SID}
