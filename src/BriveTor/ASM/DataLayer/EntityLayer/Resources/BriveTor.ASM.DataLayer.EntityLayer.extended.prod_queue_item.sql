-- The items of a queue (with the status the snippet names, or all), with their queue, operation, status, user and times.
SELECT      qi.[queue_item_id], [dbo].[prod_queue].[identifier] AS [queue_identifier], o.[name] AS [operation_name],
            [dbo].[prod_queue_item_status].[name] AS [status_name], u.[login] AS [user_login], qi.[task_id],
            qi.[queued] AS [time_queued], ISNULL(qi.[processing], CAST(0 AS DATETIME)) AS [time_processing],
            ISNULL(qi.[processed], CAST(0 AS DATETIME)) AS [time_processed]
FROM        [dbo].[prod_queue_item] AS qi
INNER JOIN  [dbo].[prod_queue] ON [dbo].[prod_queue].[queue_id] = qi.[queue_id]
INNER JOIN  [dbo].[prod_queue_item_status] ON [dbo].[prod_queue_item_status].[queue_item_status_id] = qi.[queue_item_status_id]
LEFT JOIN   [dbo].[prod_product_operation] AS o ON o.[product_operation_id] = qi.[product_operation_id]
LEFT JOIN   [dbo].[prod_user] AS u ON u.[user_id] = qi.[user_id]
{%INSERT_SNIPPET_HERE%}
ORDER BY    qi.[queued], qi.[queue_item_id]
