-- After ReportingRepository.ValidateRepository has laid the tables down: the attribute RAG values (repository_rag) the
-- client gives (150 unknown, 400 green, 6000 amber, 11600 red).
INSERT INTO [dbo].[repository_rag] ([hierachy], [type])
SELECT v.[hierachy], v.[type] FROM (VALUES (150, N'UNKNOWN'), (400, N'GREEN'), (6000, N'AMBER'), (11600, N'RED')) AS v ([hierachy], [type])
WHERE NOT EXISTS (SELECT * FROM [dbo].[repository_rag] AS r WHERE r.[hierachy] = v.[hierachy])
