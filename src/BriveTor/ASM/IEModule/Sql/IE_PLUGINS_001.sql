-- IE_PLUGINS_001 (and FF_PLUGINS_001): the content types the application hands to ActiveX classes (its MIME
-- registrations), the plug-ins Internet Explorer loads for them: the class, its file, the extension, the file's
-- version and the content type.
SELECT m.application_id,
       c.description AS Name,
       f.long_filename AS Filename,
       m.extension_ AS Extension,
       f.version AS Version,
       m.contenttype AS ContentType
FROM [dbo].[msi_mime] m
LEFT JOIN [dbo].[msi_class] c ON c.application_id = m.application_id AND c.clsid = m.clsid
LEFT JOIN [dbo].[msi_component] co ON co.application_id = c.application_id AND co.component = c.component_
LEFT JOIN [dbo].[msi_file] f ON f.application_id = co.application_id AND f.[file] = co.keypath
WHERE m.application_id IN ({APP_IDS})
  AND m.clsid IS NOT NULL
ORDER BY m.application_id;
