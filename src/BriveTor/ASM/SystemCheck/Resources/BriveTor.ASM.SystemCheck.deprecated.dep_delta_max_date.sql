-- Database.InstallDeprecatedData: when the migrations' deprecated files were last worked out (NULL: never, so the
-- shipped deprecation data is loaded).
SELECT MAX([delta_date]) FROM [dbo].[dep_delta]
