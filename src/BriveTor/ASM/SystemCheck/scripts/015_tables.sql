-- The tables the code uses beside the entity layer's.

-- The synchronisation data (one row) that db_sync (022) reads and writes under the lock DEL.db_sync.
IF OBJECT_ID(N'[dbo].[db_sync]', N'U') IS NULL
CREATE TABLE [dbo].[db_sync]
(
    [sync] VARBINARY(MAX) NULL
)
GO

IF NOT EXISTS (SELECT * FROM [dbo].[db_sync])
    INSERT INTO [dbo].[db_sync] ([sync]) VALUES (NULL)
GO

-- The web application modules' caches (030 IE, 069 Firefox; 051 WebAppModule): the applications whose files are cached
-- (IE_CREATE_CACHE_TABLES.sql, WebAppModule.GetAppIds), the analysed system's security zone settings (GetZones), its
-- ActiveX compatibility flags, alternate class ids and the classes marked safe for scripting or initialising, the
-- cached pages and scripts with the document modes IE7 and IE8 show them in (IE_CACHE_PAGE.sql), the files a page
-- names (PageMeta) and each application's site map (IE_SAVE_SITEMAP.sql; 004's reports show its site completion).
IF OBJECT_ID(N'[dbo].[iemodule_app_map]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_app_map]
(
    [app_id] INT NOT NULL,
    CONSTRAINT [PK_iemodule_app_map] PRIMARY KEY ([app_id])
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_Zones]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_Zones]
(
    [zone] NVARCHAR(16) NULL,
    [setting] NVARCHAR(512) NULL,
    [data] NVARCHAR(MAX) NULL
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_ActiveXCompatData]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_ActiveXCompatData]
(
    [clsid] NVARCHAR(64) NULL,
    [data] NVARCHAR(MAX) NULL
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_AlternateCLSID]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_AlternateCLSID]
(
    [clsid] NVARCHAR(64) NULL
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_ActiveXSafeCategories]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_ActiveXSafeCategories]
(
    [clsid] NVARCHAR(64) NULL
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_page_cache]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_page_cache]
(
    [app_id] INT NOT NULL,
    [file_id] INT NOT NULL,
    [fileinfo_id] INT NULL,
    [filename] NVARCHAR(1024) NULL,
    [path] NVARCHAR(1024) NULL,
    [filetype_id] INT NULL,
    [ie7mode] INT NULL,
    [ie8mode] INT NULL,
    CONSTRAINT [PK_iemodule_page_cache] PRIMARY KEY ([app_id], [file_id])
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_page_refcache]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_page_refcache]
(
    [file_id] INT NOT NULL,
    [reference_file_id] INT NOT NULL
)
GO

IF OBJECT_ID(N'[dbo].[iemodule_sitemap]', N'U') IS NULL
CREATE TABLE [dbo].[iemodule_sitemap]
(
    [app_id] INT NOT NULL,
    [uniquepages] INT NULL,
    [successfulpages] INT NULL,
    [site_completion] INT NULL,
    CONSTRAINT [PK_iemodule_sitemap] PRIMARY KEY ([app_id])
)
GO

-- The axis mappings the reports upload (020 AxisMappings, a row per obfuscated axis id b and the axis id a it stands
-- for, by upload id): application (xxx), rule group (yyy) and rule (zzz) axes. AxisMappings creates them where they are
-- missing; the report functions (fn_report_cells) read them.
IF OBJECT_ID(N'[dbo].[bulk_temp_xxx]', N'U') IS NULL
CREATE TABLE [dbo].[bulk_temp_xxx] ([id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY ([id], [b]))
GO

IF OBJECT_ID(N'[dbo].[bulk_temp_yyy]', N'U') IS NULL
CREATE TABLE [dbo].[bulk_temp_yyy] ([id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY ([id], [b]))
GO

IF OBJECT_ID(N'[dbo].[bulk_temp_zzz]', N'U') IS NULL
CREATE TABLE [dbo].[bulk_temp_zzz] ([id] NVARCHAR(40), [a] INT NOT NULL, [b] INT NOT NULL, PRIMARY KEY ([id], [b]))
GO

-- The generic data's values and relations (044 GenericDataProcessor writes them through add_generic_data_entity and
-- add_generic_data_relation): the names of the values and relations, each entity's values (value_type_id: the DbType
-- the processor sent the value as) and the named relations between entities (entity_id: the entity that makes one).
IF OBJECT_ID(N'[dbo].[gen_value_name]', N'U') IS NULL
CREATE TABLE [dbo].[gen_value_name]
(
    [value_name_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_gen_value_name] PRIMARY KEY ([value_name_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_entity_value]', N'U') IS NULL
CREATE TABLE [dbo].[gen_entity_value]
(
    [entity_value_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [entity_id] BIGINT NOT NULL,
    [value_name_id] BIGINT NOT NULL,
    [value_type_id] INT NULL,
    [data_string] NVARCHAR(MAX) NULL,
    [data_variant] SQL_VARIANT NULL,
    [data_binary] VARBINARY(MAX) NULL,
    CONSTRAINT [PK_gen_entity_value] PRIMARY KEY ([entity_value_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_relation_name]', N'U') IS NULL
CREATE TABLE [dbo].[gen_relation_name]
(
    [name_id] INT IDENTITY(1, 1) NOT NULL,
    [name] NVARCHAR(MAX) NULL,
    CONSTRAINT [PK_gen_relation_name] PRIMARY KEY ([name_id])
)
GO

IF OBJECT_ID(N'[dbo].[gen_entity_relation]', N'U') IS NULL
CREATE TABLE [dbo].[gen_entity_relation]
(
    [relation_id] BIGINT IDENTITY(1, 1) NOT NULL,
    [name_id] INT NOT NULL,
    [src_entity_id] BIGINT NOT NULL,
    [dst_entity_id] BIGINT NOT NULL,
    [entity_id] BIGINT NULL,
    CONSTRAINT [PK_gen_entity_relation] PRIMARY KEY ([relation_id])
)
GO
