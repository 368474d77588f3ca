UPDATE [dbo].[prod_task] SET [cancel_requested] = 1 WHERE [task_id] = @task_id
