-- EnsureInteropInSync: whether the Interoperability module's rows of the user {USER_ID} for an image are there for every
-- application of the user's selection {SELECTION_ID}, assessment and actions both (1), or must be made again (0).
SELECT      CASE WHEN EXISTS (SELECT * FROM [dbo].[prod_product_user_selected_application] AS sel
                              WHERE sel.[user_id] = {USER_ID} AND sel.[selection_id] = {SELECTION_ID}
                              AND NOT EXISTS (SELECT * FROM [dbo].[repository_assessment_application_{MODULE_IDENTIFIER}] AS ra_app
                                              INNER JOIN [dbo].[repository_assessment_action_{MODULE_IDENTIFIER}] AS ra_act
                                                      ON ra_act.[sticky_application_id_static] = ra_app.[sticky_application_id_static]
                                                      AND ISNULL(ra_act.[pre_image_id_static], -1) = ISNULL(ra_app.[pre_image_id_static], -1)
                                                      AND ISNULL(ra_act.[image_id_static], -1) = ISNULL(ra_app.[image_id_static], -1)
                                              WHERE ra_app.[sticky_application_id_static] = sel.[application_id]
                                              AND ISNULL(ra_app.[pre_image_id_static], -1) = ISNULL({PRE_IMAGE_ID}, -1)
                                              AND ISNULL(ra_app.[image_id_static], -1) = ISNULL({IMAGE_ID}, -1)
                                              {INTEROP_REPOSITORY_USER_FILTER}))
                 THEN 0 ELSE 1 END AS [in_sync]
