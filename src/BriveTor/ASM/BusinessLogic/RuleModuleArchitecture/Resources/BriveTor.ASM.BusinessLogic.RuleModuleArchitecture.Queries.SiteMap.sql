-- The site map report of the web application {app_id} (sticky id): the pages and scripts its capture cached
-- (iemodule_page_cache, filetype_id 0 a page), then which page names which file (iemodule_page_refcache), then its
-- completion (iemodule_sitemap).
DECLARE @app_tid INT = (SELECT [application_id] FROM [dbo].[asm_sticky_application] WHERE [sticky_application_id] = {app_id})

SELECT      p.[file_id], p.[filename], p.[path], p.[filetype_id], p.[ie7mode], p.[ie8mode]
FROM        [dbo].[iemodule_page_cache] AS p
WHERE       p.[app_id] = @app_tid
ORDER BY    p.[path], p.[filename]

SELECT      ref.[file_id] AS [page_file_id], pf.[target_path] AS [page_path], ref.[reference_file_id],
            f.[long_filename] AS [reference_filename], f.[target_path] AS [reference_path]
FROM        [dbo].[iemodule_page_refcache] AS ref
INNER JOIN  [dbo].[msi_file] AS pf ON pf.[file_id] = ref.[file_id]
INNER JOIN  [dbo].[msi_file] AS f ON f.[file_id] = ref.[reference_file_id]
WHERE       pf.[application_id] = @app_tid
ORDER BY    pf.[target_path], f.[long_filename]

SELECT      sm.[uniquepages], sm.[successfulpages], sm.[site_completion]
FROM        [dbo].[iemodule_sitemap] AS sm
WHERE       sm.[app_id] = @app_tid
