-- Database.InstallExternalData, after the shipped external data is loaded with its own identities: each table's identity
-- goes on after its highest row, so the rows users add later do not collide; matches to sources that are no more go.
DBCC CHECKIDENT (N'[dbo].[data_source_row_column_data]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_source_rule_modules_mapping]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_column_mapping]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_match_col]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_row]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_data]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_column]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_source]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_source_trust]', RESEED)
DBCC CHECKIDENT (N'[dbo].[data_source_type]', RESEED)
DELETE FROM [dbo].[data_product_settings]
WHERE [source_id] IS NOT NULL AND [source_id] NOT IN (SELECT [source_id] FROM [dbo].[data_source])
