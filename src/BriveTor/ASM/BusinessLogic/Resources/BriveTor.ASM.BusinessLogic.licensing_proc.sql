-- Licensing.DecryptApps: app_report notes an application (sticky id) and a report whose data is to be decrypted.
CREATE PROCEDURE [dbo].[app_report]
    @sticky_application_id INT,
    @report_identifier NVARCHAR(256)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO #apps_reports ([sticky_application_id], [report_identifier]) VALUES (@sticky_application_id, @report_identifier)
END
