-- GetApplicationRagsPerModuleFromRepository: each application of {APP_SIDS} (sticky ids) in module {REPORT_IDENTIFIER}'s
-- repository tables (app: assessment, act: actions) for the image the qualifiers name: its RAGs by analysis, customised
-- and overall, the journal's and the external data's (with its trust, "-100" where none), the worst after the actions.
SELECT      app.[standard_risk_static] AS [analysis_rag], app.[customised_risk_static] AS [custom_rag], app.[overall_risk_static] AS [overall_rag],
            app.[journal_risk_static] AS [journal_rag], app.[external_risk_static] AS [ext_rag],
            ISNULL(app.[external_trust_static], N'-100') AS [external_trust], act.[after_action_static] AS [max_post_action_rag],
            app.[sticky_application_id_static] AS [app_sid]
FROM        [dbo].[repository_assessment_application_{REPORT_IDENTIFIER}] AS app
INNER JOIN  [dbo].[repository_assessment_action_{REPORT_IDENTIFIER}] AS act
            ON act.[sticky_application_id_static] = app.[sticky_application_id_static]
            AND ISNULL(act.[user_id_static], -1) = ISNULL(app.[user_id_static], -1)
WHERE       app.[sticky_application_id_static] IN ({APP_SIDS})
AND         {IMAGE_QUALIFIER}
AND         {PRE_IMAGE_QUALIFIER}
