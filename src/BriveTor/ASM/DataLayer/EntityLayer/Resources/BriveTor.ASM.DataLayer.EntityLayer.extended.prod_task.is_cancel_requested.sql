SELECT @cancel_requested = ISNULL([cancel_requested], 0) FROM [dbo].[prod_task] WHERE [task_id] = @task_id
