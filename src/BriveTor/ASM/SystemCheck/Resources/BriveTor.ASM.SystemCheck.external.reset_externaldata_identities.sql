-- Database.InstallExternalData, before the shipped external data is loaded (XmlStreamer.XmlToTable inserts its rows with
-- their own identities): the external data tables it fills are emptied and their identities restart. prod_setting and
-- data_product_settings are merged by the installer, not reloaded.
DELETE FROM [dbo].[data_source_row_column_data]
DELETE FROM [dbo].[data_source_rule_modules_mapping]
DELETE FROM [dbo].[data_column_mapping]
DELETE FROM [dbo].[data_match_col]
DELETE FROM [dbo].[data_row]
DELETE FROM [dbo].[data_data]
DELETE FROM [dbo].[data_column]
DELETE FROM [dbo].[data_source]
DELETE FROM [dbo].[data_source_trust]
DELETE FROM [dbo].[data_source_type]
DBCC CHECKIDENT (N'[dbo].[data_source_row_column_data]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_source_rule_modules_mapping]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_column_mapping]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_match_col]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_row]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_data]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_column]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_source]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_source_trust]', RESEED, 0)
DBCC CHECKIDENT (N'[dbo].[data_source_type]', RESEED, 0)
