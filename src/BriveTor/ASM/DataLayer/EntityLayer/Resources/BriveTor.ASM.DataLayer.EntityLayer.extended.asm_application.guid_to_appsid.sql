-- The sticky applications of the applications with the given identifiers.
CREATE TABLE #identifiers ([identifier] NVARCHAR(128))
{%INSERT_SNIPPET_HERE%}
SELECT      s.[sticky_application_id], a.[identifier]
FROM        #identifiers AS i
INNER JOIN  [dbo].[asm_application] AS a ON a.[identifier] = i.[identifier]
INNER JOIN  [dbo].[asm_sticky_application] AS s ON s.[application_id] = a.[application_id]

DROP TABLE #identifiers
