-- IE_REMOVE_CACHE_TABLES (and FF_REMOVE_CACHE_TABLES): empties the web application modules' caches (see
-- IE_CREATE_CACHE_TABLES.sql, WebAppModule.CreateFileCache, IE_SAVE_SITEMAP.sql and PageMeta).
DELETE FROM [dbo].[iemodule_page_refcache];
DELETE FROM [dbo].[iemodule_page_cache];
DELETE FROM [dbo].[iemodule_sitemap];
DELETE FROM [dbo].[iemodule_ActiveXSafeCategories];
DELETE FROM [dbo].[iemodule_AlternateCLSID];
DELETE FROM [dbo].[iemodule_ActiveXCompatData];
DELETE FROM [dbo].[iemodule_Zones];
DELETE FROM [dbo].[iemodule_app_map];
