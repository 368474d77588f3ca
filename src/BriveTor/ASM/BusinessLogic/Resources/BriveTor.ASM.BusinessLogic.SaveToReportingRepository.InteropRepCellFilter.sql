-- The Interoperability module's pivots keep a user's view: of the rule cells gathered (#rule_cells) only those of a
-- conflict with an application of the user's selection stay (a microcell naming the conflicting application).
DELETE      c
FROM        #rule_cells AS c
WHERE       NOT EXISTS (SELECT * FROM [dbo].[rep_micro_cell] AS mc
                        INNER JOIN [dbo].[rep_micro_datum] AS md ON md.[micro_cell_id] = mc.[micro_cell_id]
                        INNER JOIN [dbo].[rep_value] AS v ON v.[value_id] = md.[value_id] AND v.[identifier] = N'conflicting_application_id'
                        INNER JOIN [dbo].[rep_datum] AS d ON d.[datum_id] = md.[datum_id]
                        WHERE mc.[cell_id] = c.[cell_id]
                        AND [dbo].[fn_rep_datum_text](d.[datum], d.[code]) IN (SELECT CAST(sel.[application_id] AS NVARCHAR(16))
                            FROM [dbo].[prod_product_user_selected_application] AS sel
                            WHERE sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID}))
