-- All the tasks, with their status names, latest first.
SELECT      t.[task_id], t.[product_id], t.[name], t.[purpose], t.[detail], t.[task_status_id], s.[task_status], t.[cancel_requested],
            t.[progress], t.[major_text], t.[minor_text], t.[result], t.[start], t.[end], t.[login], t.[user_acknowledged], t.[data]
FROM        [dbo].[prod_task] AS t
LEFT JOIN   [dbo].[prod_task_status] AS s ON s.[task_status_id] = t.[task_status_id]
ORDER BY    t.[task_id] DESC
