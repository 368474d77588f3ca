-- The reporting repository's tables that all modules share (ReportingRepository.ValidateRepository creates what is missing;
-- the per-module tables are CreateReportingRepository.sql's). A "_static" column is the repository's own; the overview
-- tables get a column for each module (its RAG, with <module>_remediation on repository_overview: the application is
-- locked for the module's remediation), which ValidateRepository adds.
IF OBJECT_ID(N'[dbo].[repository_overview]', N'U') IS NULL
CREATE TABLE [dbo].[repository_overview]
(
    [sticky_application_id_static] INT NOT NULL, [application_id_static] INT NULL, [user_id_static] INT NULL,
    [pre_image_id_static] INT NULL, [image_id_static] INT NULL, [product_name_static] NVARCHAR(512) NULL,
    [manufacturer_static] NVARCHAR(512) NULL, [version_static] NVARCHAR(512) NULL, [version_number_static] BIGINT NULL,
    [source_static] NVARCHAR(128) NULL, [source_path_static] NVARCHAR(512) NULL, [status_static] NVARCHAR(256) NULL,
    [complexity_static] INT NULL, [overall_rag_static] INT NULL
)

IF OBJECT_ID(N'[dbo].[repository_overview_group]', N'U') IS NULL
CREATE TABLE [dbo].[repository_overview_group]
(
    [application_group_id_static] INT NOT NULL, [application_group_name_static] NVARCHAR(128) NULL,
    [application_group_type_static] NVARCHAR(128) NULL, [user_id_static] INT NULL, [pre_image_id_static] INT NULL,
    [image_id_static] INT NULL, [application_count_static] INT NULL, [overall_rag_static] INT NULL
)

IF OBJECT_ID(N'[dbo].[repository_application_summary]', N'U') IS NULL
CREATE TABLE [dbo].[repository_application_summary]
(
    [application_summary_id_static] INT NOT NULL, [application_id_static] INT NULL, [sticky_application_id_static] INT NULL,
    [application_name_static] NVARCHAR(512) NULL, [manufacturer_static] NVARCHAR(512) NULL, [version_static] NVARCHAR(512) NULL,
    [source_static] NVARCHAR(128) NULL, [status_static] NVARCHAR(256) NULL, [complexity_static] INT NULL,
    CONSTRAINT [PK_repository_application_summary] PRIMARY KEY ([application_summary_id_static])
)

IF OBJECT_ID(N'[dbo].[repository_pivot_action]', N'U') IS NULL
CREATE TABLE [dbo].[repository_pivot_action]
(
    [pivot_action_id_static] INT IDENTITY(1, 1) NOT NULL, [module_identifier_static] NVARCHAR(128) NULL,
    [user_id_static] INT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [action_identifier_static] NVARCHAR(64) NULL, [action_name_static] NVARCHAR(128) NULL, [action_rag_static] INT NULL,
    [action_complexity_static] NVARCHAR(128) NULL, [sub_action_identifier_static] NVARCHAR(64) NULL,
    [sub_action_name_static] NVARCHAR(128) NULL, [cost_static] INT NULL, [rule_count_static] INT NULL,
    [application_count_static] INT NULL,
    CONSTRAINT [PK_repository_pivot_action] PRIMARY KEY ([pivot_action_id_static])
)

IF OBJECT_ID(N'[dbo].[repository_pivot_action_application]', N'U') IS NULL
CREATE TABLE [dbo].[repository_pivot_action_application]
(
    [pivot_action_id_static] INT NOT NULL, [application_summary_id_static] INT NOT NULL
)

IF OBJECT_ID(N'[dbo].[repository_pivot_issue]', N'U') IS NULL
CREATE TABLE [dbo].[repository_pivot_issue]
(
    [pivot_issue_id_static] INT IDENTITY(1, 1) NOT NULL, [module_identifier_static] NVARCHAR(128) NULL,
    [user_id_static] INT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [rule_group_identifier_static] NVARCHAR(128) NULL, [rule_identifier_static] NVARCHAR(128) NULL,
    [rule_name_static] NVARCHAR(2000) NULL, [rag_static] INT NULL, [customised_rag_static] INT NULL,
    [action_identifier_static] NVARCHAR(64) NULL, [action_name_static] NVARCHAR(128) NULL, [action_rag_static] INT NULL,
    [application_count_static] INT NULL,
    CONSTRAINT [PK_repository_pivot_issue] PRIMARY KEY ([pivot_issue_id_static])
)

IF OBJECT_ID(N'[dbo].[repository_pivot_issue_application]', N'U') IS NULL
CREATE TABLE [dbo].[repository_pivot_issue_application]
(
    [pivot_issue_id_static] INT NOT NULL, [application_summary_id_static] INT NOT NULL
)

IF OBJECT_ID(N'[dbo].[repository_estate_pie_chart]', N'U') IS NULL
CREATE TABLE [dbo].[repository_estate_pie_chart]
(
    [rule_module_identifier_static] NVARCHAR(128) NOT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [rag_count_standard_red_static] INT NOT NULL, [rag_count_standard_amber_static] INT NOT NULL,
    [rag_count_standard_green_static] INT NOT NULL, [rag_count_custom_red_static] INT NOT NULL,
    [rag_count_custom_amber_static] INT NOT NULL, [rag_count_custom_green_static] INT NOT NULL,
    [rag_count_unanalysed_static] INT NOT NULL
)

IF OBJECT_ID(N'[dbo].[repository_estate_summary]', N'U') IS NULL
CREATE TABLE [dbo].[repository_estate_summary]
(
    [rule_module_identifier_static] NVARCHAR(128) NOT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [rule_group_identifier_static] NVARCHAR(128) NULL, [rule_group_name_static] NVARCHAR(2000) NULL,
    [application_count_red_static] INT NULL, [application_count_amber_static] INT NULL,
    [application_count_green_static] INT NULL, [application_count_static] INT NULL
)

IF OBJECT_ID(N'[dbo].[repository_estate_view]', N'U') IS NULL
CREATE TABLE [dbo].[repository_estate_view]
(
    [rule_module_identifier_static] NVARCHAR(128) NOT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [sticky_application_id_static] INT NOT NULL, [application_name_static] NVARCHAR(512) NULL,
    [manufacturer_static] NVARCHAR(512) NULL, [version_static] NVARCHAR(512) NULL,
    [rule_group_identifier_static] NVARCHAR(128) NULL, [rule_group_name_static] NVARCHAR(2000) NULL,
    [rule_identifier_static] NVARCHAR(128) NULL, [rule_name_static] NVARCHAR(2000) NULL, [std_rule_rag_static] INT NULL,
    [cst_rule_rag_static] INT NULL, [action_name_static] NVARCHAR(128) NULL, [action_rag_static] INT NULL,
    [locked_static] BIT NULL
)

IF OBJECT_ID(N'[dbo].[repository_overview_chart]', N'U') IS NULL
CREATE TABLE [dbo].[repository_overview_chart]
(
    [rule_module_identifier_static] NVARCHAR(128) NOT NULL, [user_id_static] INT NULL, [pre_image_id_static] INT NULL,
    [image_id_static] INT NULL, [rag_static] INT NULL, [after_action_rag_static] INT NULL, [application_count_static] INT NULL
)

-- the RAG values the attributes hold (atr_application_attribute.rag_value) and what they stand for
IF OBJECT_ID(N'[dbo].[repository_rag]', N'U') IS NULL
CREATE TABLE [dbo].[repository_rag]
(
    [hierachy] INT NOT NULL, [type] NVARCHAR(50) NULL,
    CONSTRAINT [PK_repository_rag] PRIMARY KEY ([hierachy])
)
