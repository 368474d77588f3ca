-- The images (and pre images of a migration) the module's report holds results for, with their OS products.
SELECT DISTINCT i.[image_id], i.[name] AS [image_name], o.[product_name] AS [image_os_product_name],
            pi.[image_id] AS [pre_image_id], pi.[name] AS [pre_image_name], po.[product_name] AS [pre_image_os_product_name]
FROM        [dbo].[rep_report] AS r
INNER JOIN  [dbo].[rep_axis_four] AS a4 ON a4.[report_id] = r.[report_id]
INNER JOIN  [dbo].[snap_image] AS i
            ON i.[identifier] = CASE WHEN CHARINDEX(N':', a4.[identifier]) > 0 THEN SUBSTRING(a4.[identifier], CHARINDEX(N':', a4.[identifier]) + 1, 128) ELSE a4.[identifier] END
INNER JOIN  [dbo].[snap_os] AS o ON o.[os_id] = i.[os_id]
LEFT JOIN   [dbo].[snap_image] AS pi ON CHARINDEX(N':', a4.[identifier]) > 0 AND pi.[identifier] = LEFT(a4.[identifier], CHARINDEX(N':', a4.[identifier]) - 1)
LEFT JOIN   [dbo].[snap_os] AS po ON po.[os_id] = pi.[os_id]
WHERE       r.[identifier] = N'{MODULE_NAME}'
AND         EXISTS (SELECT * FROM [dbo].[rep_cell] AS c WHERE c.[axis_four_id] = a4.[axis_four_id])
