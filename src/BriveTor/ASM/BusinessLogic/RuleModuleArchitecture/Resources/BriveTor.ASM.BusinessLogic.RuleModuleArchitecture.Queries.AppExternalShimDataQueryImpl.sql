-- ExternalDataSource: the matches of the sources {SOURCE_ID} (shimmatchresults, AppExternalShimDataQuery), a file match
-- before a match by name.
SELECT      r.[source_id], r.[application_id], r.[sticky_application_id], r.[product_name], r.[product_version], r.[manufacturer],
            r.[long_filename], r.[file_version], r.[moreinfo], r.[ragstatus], r.[description], r.[comment], r.[deepmatch]
FROM        [dbo].[shimmatchresults] AS r
WHERE       r.[source_id] IN ({SOURCE_ID})
ORDER BY    r.[application_id], r.[deepmatch] DESC, r.[row_id], r.[tag]
