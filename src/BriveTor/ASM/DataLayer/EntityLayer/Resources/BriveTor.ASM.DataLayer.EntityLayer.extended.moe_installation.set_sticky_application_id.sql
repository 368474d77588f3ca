UPDATE [dbo].[moe_installation] SET [sticky_application_id] = @app_id WHERE [installation_id] = @install_id
