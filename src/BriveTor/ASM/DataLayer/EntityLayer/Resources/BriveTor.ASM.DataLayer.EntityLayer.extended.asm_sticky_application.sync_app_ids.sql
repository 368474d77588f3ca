-- The ids of the bulk-copied table {TABLE} in their order, each completed from the other kind ({STICKY} = 1: sticky ids
-- given, transient ids found; 0: the other way); then the table goes.
SELECT      CASE WHEN {STICKY} = 1 THEN s.[application_id] ELSE t.[app_tid] END AS [app_tid],
            CASE WHEN {STICKY} = 1 THEN t.[app_sid] ELSE s.[sticky_application_id] END AS [app_sid]
FROM        {TABLE} AS t
LEFT JOIN   [dbo].[asm_sticky_application] AS s
            ON ({STICKY} = 1 AND s.[sticky_application_id] = t.[app_sid]) OR ({STICKY} = 0 AND s.[application_id] = t.[app_tid])
ORDER BY    t.[orig_order]

DROP TABLE {TABLE}
