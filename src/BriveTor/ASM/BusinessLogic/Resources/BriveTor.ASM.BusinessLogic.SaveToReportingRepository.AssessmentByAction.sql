-- SaveAssessmentByActionReportForModule: the actions the applications of the user's selection {SELECTION_ID} need in module
-- {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image into repository_assessment_action_<module>; those not licensed to
-- the module ({LICENSED_APP_SIDS}) are locked. The Interoperability module keeps a user's rows apart.
DECLARE @row_user_id INT = CASE WHEN N'{INTEROP_USER_CLEAR_DATA}' = N'' THEN NULL ELSE {USER_ID} END
EXEC [dbo].[repository_save_assessment_action] N'{MODULE_IDENTIFIER}', {PRE_IMAGE_ID}, {IMAGE_ID}, @row_user_id, {SELECTION_ID}, {USER_ID}, N'{LICENSED_APP_SIDS}'
