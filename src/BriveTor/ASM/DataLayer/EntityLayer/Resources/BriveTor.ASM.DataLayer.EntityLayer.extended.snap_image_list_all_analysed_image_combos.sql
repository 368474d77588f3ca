-- The images (post, and pre for a migration) the module's report holds results for: its image axis names an image, or a
-- pre and a post image ("pre:post").
SELECT DISTINCT
            post_image.[image_id] AS [post_image_id], post_image.[name] AS [post_name], post_image.[description] AS [post_description], post_image.[identifier] AS [post_identifier], post_image.[layerset_id] AS [post_layerset_id],
            post_os.[os_id] AS [post_os_id], post_os.[product_name] AS [post_product_name], post_os.[major_version] AS [post_major_version], post_os.[minor_version] AS [post_minor_version],
            post_os.[build_number] AS [post_build_number], post_os.[csd_version] AS [post_csd_version], post_os.[is_system] AS [post_is_system],
            pre_image.[image_id] AS [pre_image_id], pre_image.[name] AS [pre_name], pre_image.[description] AS [pre_description], pre_image.[identifier] AS [pre_identifier], pre_image.[layerset_id] AS [pre_layerset_id],
            pre_os.[os_id] AS [pre_os_id], pre_os.[product_name] AS [pre_product_name], pre_os.[major_version] AS [pre_major_version], pre_os.[minor_version] AS [pre_minor_version],
            pre_os.[build_number] AS [pre_build_number], pre_os.[csd_version] AS [pre_csd_version], pre_os.[is_system] AS [pre_is_system]
FROM        [dbo].[rep_report] AS r
INNER JOIN  [dbo].[rep_axis_four] AS a4 ON a4.[report_id] = r.[report_id] AND r.[identifier] = N'{MODULE_IDENTIFIER}'
            AND EXISTS (SELECT * FROM [dbo].[rep_cell] AS c WHERE c.[axis_four_id] = a4.[axis_four_id])
INNER JOIN  [dbo].[snap_image] AS post_image
            ON post_image.[identifier] = CASE WHEN CHARINDEX(N':', a4.[identifier]) > 0 THEN SUBSTRING(a4.[identifier], CHARINDEX(N':', a4.[identifier]) + 1, 128) ELSE a4.[identifier] END
INNER JOIN  [dbo].[snap_os] AS post_os ON post_os.[os_id] = post_image.[os_id]
LEFT JOIN   [dbo].[snap_image] AS pre_image
            ON CHARINDEX(N':', a4.[identifier]) > 0 AND pre_image.[identifier] = LEFT(a4.[identifier], CHARINDEX(N':', a4.[identifier]) - 1)
LEFT JOIN   [dbo].[snap_os] AS pre_os ON pre_os.[os_id] = pre_image.[os_id]
{WHERE_CLAUSE}
