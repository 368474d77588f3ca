-- A new attribute's unique identifier.
SELECT CONVERT(NVARCHAR(50), NEWID())
