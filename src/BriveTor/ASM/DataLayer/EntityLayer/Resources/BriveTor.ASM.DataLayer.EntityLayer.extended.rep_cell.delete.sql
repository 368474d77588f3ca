-- Removes the report's cells with their data, micro cells and links.
DELETE FROM [dbo].[rep_micro_datum] WHERE [micro_cell_id] IN
    (SELECT mc.[micro_cell_id] FROM [dbo].[rep_micro_cell] AS mc INNER JOIN [dbo].[rep_cell] AS c ON c.[cell_id] = mc.[cell_id] WHERE c.[report_id] = @report_id)
DELETE FROM [dbo].[rep_micro_cell] WHERE [cell_id] IN (SELECT [cell_id] FROM [dbo].[rep_cell] WHERE [report_id] = @report_id)
DELETE FROM [dbo].[rep_cell_datum] WHERE [cell_id] IN (SELECT [cell_id] FROM [dbo].[rep_cell] WHERE [report_id] = @report_id)
DELETE FROM [dbo].[rep_cell_link] WHERE [cell_src_id] IN (SELECT [cell_id] FROM [dbo].[rep_cell] WHERE [report_id] = @report_id)
    OR [cell_dst_id] IN (SELECT [cell_id] FROM [dbo].[rep_cell] WHERE [report_id] = @report_id)
DELETE FROM [dbo].[rep_cell] WHERE [report_id] = @report_id
