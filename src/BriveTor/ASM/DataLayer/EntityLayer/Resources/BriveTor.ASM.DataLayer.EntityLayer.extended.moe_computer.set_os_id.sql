UPDATE [dbo].[moe_computer] SET [os_id] = @os_id WHERE [computer_id] = @computer_id
