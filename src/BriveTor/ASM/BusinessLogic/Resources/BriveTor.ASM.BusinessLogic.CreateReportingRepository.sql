-- The reporting repository tables of module {0} (ReportingRepository.ValidateRepository, a copy a module with {0} the
-- module's identifier): its applications' assessment (their RAGs, by user for the Interoperability module, by image; a
-- column a rule group added by ValidateRepository, the worst RAG of the application's rules in it) and their actions (a
-- column an action, the number of rules it answers), then both by application group.
IF OBJECT_ID(N'[dbo].[repository_assessment_application_{0}]', N'U') IS NULL
CREATE TABLE [dbo].[repository_assessment_application_{0}]
(
    [module_identifier_static] NVARCHAR(128) NOT NULL DEFAULT (N'{0}'), [sticky_application_id_static] INT NOT NULL,
    [application_id_static] INT NULL, [user_id_static] INT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [product_name_static] NVARCHAR(512) NULL, [manufacturer_static] NVARCHAR(512) NULL, [version_static] NVARCHAR(512) NULL,
    [version_number_static] BIGINT NULL, [source_static] NVARCHAR(128) NULL, [source_path_static] NVARCHAR(512) NULL,
    [status_static] NVARCHAR(256) NULL, [standard_risk_static] INT NULL, [customised_risk_static] INT NULL,
    [journal_risk_static] INT NULL, [external_risk_static] INT NULL, [external_trust_static] NVARCHAR(50) NULL,
    [overall_risk_static] INT NULL, [after_action_static] INT NULL, [action_name_static] NVARCHAR(128) NULL,
    [complexity_static] INT NULL, [locked_static] BIT NOT NULL DEFAULT (1)
)

IF OBJECT_ID(N'[dbo].[repository_assessment_action_{0}]', N'U') IS NULL
CREATE TABLE [dbo].[repository_assessment_action_{0}]
(
    [module_identifier_static] NVARCHAR(128) NOT NULL DEFAULT (N'{0}'), [sticky_application_id_static] INT NOT NULL,
    [application_id_static] INT NULL, [user_id_static] INT NULL, [pre_image_id_static] INT NULL, [image_id_static] INT NULL,
    [product_name_static] NVARCHAR(512) NULL, [manufacturer_static] NVARCHAR(512) NULL, [version_static] NVARCHAR(512) NULL,
    [version_number_static] BIGINT NULL, [source_static] NVARCHAR(128) NULL, [status_static] NVARCHAR(256) NULL,
    [complexity_static] INT NULL, [before_action_static] INT NULL, [after_action_static] INT NULL,
    [action_complexity_static] NVARCHAR(128) NULL, [locked_static] BIT NOT NULL DEFAULT (1)
)

IF OBJECT_ID(N'[dbo].[repository_assessment_application_group_{0}]', N'U') IS NULL
CREATE TABLE [dbo].[repository_assessment_application_group_{0}]
(
    [application_group_id_static] INT NOT NULL, [application_group_name_static] NVARCHAR(128) NULL, [user_id_static] INT NULL,
    [pre_image_id_static] INT NULL, [image_id_static] INT NULL, [standard_risk_static] INT NULL,
    [customised_risk_static] INT NULL, [application_count_static] INT NULL
)

IF OBJECT_ID(N'[dbo].[repository_assessment_action_group_{0}]', N'U') IS NULL
CREATE TABLE [dbo].[repository_assessment_action_group_{0}]
(
    [application_group_id_static] INT NOT NULL, [application_group_name_static] NVARCHAR(128) NULL, [user_id_static] INT NULL,
    [pre_image_id_static] INT NULL, [image_id_static] INT NULL, [before_action_static] INT NULL,
    [after_action_static] INT NULL, [application_count_static] INT NULL
)
