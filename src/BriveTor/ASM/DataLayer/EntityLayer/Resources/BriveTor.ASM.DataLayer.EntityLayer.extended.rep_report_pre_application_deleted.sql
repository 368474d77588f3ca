-- Before the application {APP_ID} (transient id) goes: its cells in the report {REP_IDENTIFIER}, with their data, micro
-- cells and links, and its entry on the report's application axis.
DECLARE @cells TABLE ([cell_id] BIGINT)
INSERT INTO @cells ([cell_id])
SELECT      c.[cell_id]
FROM        [dbo].[rep_cell] AS c
INNER JOIN  [dbo].[rep_report] AS r ON r.[report_id] = c.[report_id]
INNER JOIN  [dbo].[rep_axis_one] AS a1 ON a1.[axis_one_id] = c.[axis_one_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[identifier] = a1.[identifier]
WHERE       r.[identifier] = N'{REP_IDENTIFIER}' AND a.[application_id] = {APP_ID}

DELETE FROM [dbo].[rep_micro_datum] WHERE [micro_cell_id] IN (SELECT [micro_cell_id] FROM [dbo].[rep_micro_cell] WHERE [cell_id] IN (SELECT [cell_id] FROM @cells))
DELETE FROM [dbo].[rep_micro_cell] WHERE [cell_id] IN (SELECT [cell_id] FROM @cells)
DELETE FROM [dbo].[rep_cell_datum] WHERE [cell_id] IN (SELECT [cell_id] FROM @cells)
DELETE FROM [dbo].[rep_cell_link] WHERE [cell_src_id] IN (SELECT [cell_id] FROM @cells) OR [cell_dst_id] IN (SELECT [cell_id] FROM @cells)
DELETE FROM [dbo].[rep_cell] WHERE [cell_id] IN (SELECT [cell_id] FROM @cells)

DELETE      a1
FROM        [dbo].[rep_axis_one] AS a1
INNER JOIN  [dbo].[rep_report] AS r ON r.[report_id] = a1.[report_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[identifier] = a1.[identifier]
WHERE       r.[identifier] = N'{REP_IDENTIFIER}' AND a.[application_id] = {APP_ID}
AND         NOT EXISTS (SELECT * FROM [dbo].[rep_cell] AS c WHERE c.[axis_one_id] = a1.[axis_one_id])
