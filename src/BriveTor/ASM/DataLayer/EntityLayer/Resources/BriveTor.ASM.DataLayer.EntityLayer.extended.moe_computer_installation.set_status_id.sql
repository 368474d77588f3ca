UPDATE [dbo].[moe_computer_installation] SET [status_id] = @status_id WHERE [computer_installation_id] = @computer_installation_id
