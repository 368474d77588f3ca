-- Licensing.DecryptApps, first: the application and report pairs to decrypt (#apps_reports, filled by app_report) and the
-- decrypted datum each encrypted one is replaced by (#datum_map); app_report is made anew (licensing_proc.sql).
IF OBJECT_ID(N'[dbo].[app_report]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[app_report]
IF OBJECT_ID(N'tempdb..#apps_reports') IS NOT NULL
    DROP TABLE #apps_reports
IF OBJECT_ID(N'tempdb..#datum_map') IS NOT NULL
    DROP TABLE #datum_map
CREATE TABLE #apps_reports ([sticky_application_id] INT NOT NULL, [report_identifier] NVARCHAR(256) NOT NULL)
CREATE TABLE #datum_map ([before_id] BIGINT NOT NULL, [after_id] BIGINT NOT NULL)
