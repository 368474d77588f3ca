-- Database.InstallExternalData: the date of the newest external data source held (NULL: none, so the shipped external
-- data is loaded).
SELECT MAX([source_date]) FROM [dbo].[data_source]
