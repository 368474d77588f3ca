-- GetModuleRagsForAppsFromRepository: each application of {APP_SIDS} (sticky ids) in module {REPORT_IDENTIFIER}'s assessment
-- table with no image: the module, its standard RAG, its customised RAG, its sticky id.
SELECT      app.[module_identifier_static], app.[standard_risk_static], app.[customised_risk_static], app.[sticky_application_id_static]
FROM        [dbo].[repository_assessment_application_{REPORT_IDENTIFIER}] AS app
WHERE       app.[sticky_application_id_static] IN ({APP_SIDS})
AND         app.[pre_image_id_static] IS NULL AND app.[image_id_static] IS NULL
AND         app.[user_id_static] IS NULL
