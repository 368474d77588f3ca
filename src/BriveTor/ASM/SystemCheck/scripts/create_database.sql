-- Creates the LanroNia database (run on master by Database.CreateDatabase, {{DB_NAME}} replaced by the database's name).
IF DB_ID(N'{{DB_NAME}}') IS NULL
    CREATE DATABASE [{{DB_NAME}}]
GO
