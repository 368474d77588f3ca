-- Licensing.DecryptApps, last: the cells and microcells of the applications and reports decrypted point at the decrypted
-- data (#datum_map), then the working tables and app_report go.
UPDATE      cd
SET         cd.[datum_id] = m.[after_id]
FROM        [dbo].[rep_cell_datum] AS cd
INNER JOIN  #datum_map AS m ON m.[before_id] = cd.[datum_id]
INNER JOIN  #apps_reports AS ar ON 1 = 1
INNER JOIN  [dbo].[rep_report] AS r ON r.[identifier] = ar.[report_identifier]
WHERE       cd.[cell_id] IN (SELECT c.[cell_id] FROM [dbo].[fn_report_cells](r.[report_id], NULL, NULL) AS c
                             WHERE c.[sticky_application_id] = ar.[sticky_application_id])

UPDATE      md
SET         md.[datum_id] = m.[after_id]
FROM        [dbo].[rep_micro_datum] AS md
INNER JOIN  #datum_map AS m ON m.[before_id] = md.[datum_id]
INNER JOIN  [dbo].[rep_micro_cell] AS mc ON mc.[micro_cell_id] = md.[micro_cell_id]
INNER JOIN  #apps_reports AS ar ON 1 = 1
INNER JOIN  [dbo].[rep_report] AS r ON r.[identifier] = ar.[report_identifier]
WHERE       mc.[cell_id] IN (SELECT c.[cell_id] FROM [dbo].[fn_report_cells](r.[report_id], NULL, NULL) AS c
                             WHERE c.[sticky_application_id] = ar.[sticky_application_id])

DROP TABLE #datum_map
DROP TABLE #apps_reports
DROP PROCEDURE [dbo].[app_report]
