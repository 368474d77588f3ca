-- SaveAssessmentByApplicationReportForModule: the assessment of the applications of the user's selection {SELECTION_ID} in
-- module {MODULE_IDENTIFIER} (report {REPORT_ID}) for an image into repository_assessment_application_<module>; those
-- not licensed to the module ({LICENSED_APP_SIDS}) are locked. The Interoperability module keeps a user's rows apart.
DECLARE @row_user_id INT = CASE WHEN N'{INTEROP_USER_CLEAR_DATA}' = N'' THEN NULL ELSE {USER_ID} END
EXEC [dbo].[repository_save_assessment_application] N'{MODULE_IDENTIFIER}', {PRE_IMAGE_ID}, {IMAGE_ID}, @row_user_id, {SELECTION_ID}, {USER_ID}, N'{LICENSED_APP_SIDS}'
