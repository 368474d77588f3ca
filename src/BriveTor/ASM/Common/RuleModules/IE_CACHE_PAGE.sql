-- WebAppModule.CreateFileCache: a captured file of application {APP_ID} as the web application modules keep it
-- (iemodule_page_cache): its ids, name and path, its type (0 a page, 1 a script) and the document modes IE7 and IE8
-- show it in.
DELETE FROM [dbo].[iemodule_page_cache] WHERE app_id = {APP_ID} AND file_id = {fileid};
INSERT INTO [dbo].[iemodule_page_cache] (app_id, file_id, fileinfo_id, filename, path, filetype_id, ie7mode, ie8mode)
VALUES ({APP_ID}, {fileid}, {fileinfo_id}, N'{filename}', N'{path}', {filetype}, {ie7mode}, {ie8mode});
