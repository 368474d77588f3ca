-- The report's filter bar: for all, for digits and for each letter A-Z (in that order), how many of the applications
-- have a name, and how many a manufacturer, that starts with it.
DECLARE @filters TABLE ([ordering] INT, [filter] NVARCHAR(8))
INSERT INTO @filters VALUES (0, N'all'), (1, N'digits')
DECLARE @letter INT = 0
WHILE @letter < 26
BEGIN
    INSERT INTO @filters VALUES (@letter + 2, NCHAR(65 + @letter))
    SET @letter = @letter + 1
END

SELECT      f.[filter],
            (SELECT COUNT(*) FROM [dbo].[asm_application] AS a WHERE a.[application_id] IN ({APP_IDS})
                AND (f.[ordering] = 0 OR (f.[ordering] = 1 AND a.[product_name] LIKE N'[0-9]%') OR (f.[ordering] > 1 AND a.[product_name] LIKE f.[filter] + N'%'))),
            (SELECT COUNT(DISTINCT a.[manufacturer]) FROM [dbo].[asm_application] AS a WHERE a.[application_id] IN ({APP_IDS})
                AND (f.[ordering] = 0 OR (f.[ordering] = 1 AND a.[manufacturer] LIKE N'[0-9]%') OR (f.[ordering] > 1 AND a.[manufacturer] LIKE f.[filter] + N'%')))
FROM        @filters AS f
ORDER BY    f.[ordering]
