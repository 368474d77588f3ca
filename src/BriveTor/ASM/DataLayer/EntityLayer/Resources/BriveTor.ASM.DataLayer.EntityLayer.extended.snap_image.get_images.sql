-- The images the reports (the module's, when the filter names it) hold results for among the applications the user selected.
SELECT DISTINCT i.[image_id], i.[name], i.[description], i.[identifier], i.[os_id]
FROM        [dbo].[rep_cell] AS cell
INNER JOIN  [dbo].[rep_axis_four] AS a4 ON a4.[axis_four_id] = cell.[axis_four_id]
INNER JOIN  [dbo].[snap_image] AS i
            ON i.[identifier] = CASE WHEN CHARINDEX(N':', a4.[identifier]) > 0 THEN SUBSTRING(a4.[identifier], CHARINDEX(N':', a4.[identifier]) + 1, 128) ELSE a4.[identifier] END
INNER JOIN  [dbo].[rep_axis_one] AS a1 ON a1.[axis_one_id] = cell.[axis_one_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[identifier] = a1.[identifier]
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]
WHERE       %REPORT_FILTER% s.[sticky_application_id] IN (SELECT [application_id] FROM [dbo].[prod_product_user_selected_application]
                                                          WHERE [user_id] = %USERID% AND [selection_id] = %SEELCTION_ID%)
ORDER BY    i.[name]
