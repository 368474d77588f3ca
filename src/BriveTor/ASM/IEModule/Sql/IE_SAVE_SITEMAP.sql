-- IE_SAVE_SITEMAP (and FF_SAVE_SITEMAP): the site map of application {APP_ID} from its cached files
-- (iemodule_page_cache, filetype_id 0 a page): the unique pages captured, those captured with content, and the share
-- of them, which the reports show as the site completion.
DELETE FROM [dbo].[iemodule_sitemap] WHERE app_id = {APP_ID};

INSERT INTO [dbo].[iemodule_sitemap] (app_id, uniquepages, successfulpages, site_completion)
SELECT {APP_ID},
       COUNT(DISTINCT p.path),
       COUNT(DISTINCT CASE WHEN fd.fileinfo_id IS NOT NULL THEN p.path END),
       CASE WHEN COUNT(DISTINCT p.path) = 0 THEN 0
            ELSE 100 * COUNT(DISTINCT CASE WHEN fd.fileinfo_id IS NOT NULL THEN p.path END) / COUNT(DISTINCT p.path) END
FROM [dbo].[iemodule_page_cache] p
LEFT JOIN [dbo].[asm_filedata] fd ON fd.fileinfo_id = p.fileinfo_id
WHERE p.app_id = {APP_ID}
  AND p.filetype_id = 0;
