-- The queued items that have a task, with the queue's and the task's status, operation, user and task texts.
SELECT      qi.[queue_item_id], t.[task_id] AS [TaskID], qs.[name] AS [QueueStatus], o.[name] AS [QueueOperation],
            ts.[task_status] AS [TaskStatus], t.[login], t.[name] AS [TaskName], t.[purpose] AS [TaskPurpose], t.[result] AS [TaskResult]
FROM        [dbo].[prod_queue_item] AS qi
INNER JOIN  [dbo].[prod_task] AS t ON t.[task_id] = qi.[task_id]
LEFT JOIN   [dbo].[prod_queue_item_status] AS qs ON qs.[queue_item_status_id] = qi.[queue_item_status_id]
LEFT JOIN   [dbo].[prod_product_operation] AS o ON o.[product_operation_id] = qi.[product_operation_id]
LEFT JOIN   [dbo].[prod_task_status] AS ts ON ts.[task_status_id] = t.[task_status_id]
ORDER BY    qi.[queued], qi.[queue_item_id]
