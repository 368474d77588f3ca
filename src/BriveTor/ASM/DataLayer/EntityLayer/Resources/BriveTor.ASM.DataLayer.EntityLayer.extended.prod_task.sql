-- The tasks the ids inserted into #taskidselection name, with their status names.
CREATE TABLE #taskidselection ([task_id] INT)
{IDSELECTIONREPLACEABLE}
SELECT      t.[task_id], t.[product_id], t.[name], t.[purpose], t.[detail], t.[task_status_id], s.[task_status], t.[cancel_requested],
            t.[progress], t.[major_text], t.[minor_text], t.[result], t.[start], t.[end], t.[login], t.[user_acknowledged], t.[data]
FROM        [dbo].[prod_task] AS t
INNER JOIN  #taskidselection AS i ON i.[task_id] = t.[task_id]
LEFT JOIN   [dbo].[prod_task_status] AS s ON s.[task_status_id] = t.[task_status_id]
ORDER BY    t.[task_id] DESC

DROP TABLE #taskidselection
