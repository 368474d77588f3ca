-- Removes the queue items that are completed, with their group memberships.
DELETE FROM [dbo].[prod_queue_item_group_relationship]
WHERE [queue_item_id] IN (SELECT qi.[queue_item_id] FROM [dbo].[prod_queue_item] AS qi
                          INNER JOIN [dbo].[prod_queue_item_status] AS s ON s.[queue_item_status_id] = qi.[queue_item_status_id]
                          WHERE s.[name] = N'completed')
DELETE      qi
FROM        [dbo].[prod_queue_item] AS qi
INNER JOIN  [dbo].[prod_queue_item_status] AS s ON s.[queue_item_status_id] = qi.[queue_item_status_id]
WHERE       s.[name] = N'completed'
