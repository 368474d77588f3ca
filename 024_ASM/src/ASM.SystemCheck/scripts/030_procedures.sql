-- The stored procedures the code calls by name.

-- The user of a session that is open (not logged off, not timed out); 0 when the token names none (007 WebService).
IF OBJECT_ID(N'[dbo].[webservice_getsessionuserid]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[webservice_getsessionuserid]
GO
CREATE PROCEDURE [dbo].[webservice_getsessionuserid]
    @token NVARCHAR(64),
    @userid INT OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    SET @userid = 0
    SELECT  @userid = s.[user_id]
    FROM    [dbo].[prod_session] AS s
    WHERE   CAST(s.[identifier] AS NVARCHAR(64)) = @token
    AND     s.[logoff_time] IS NULL
    AND     s.[timeout_time] > GETUTCDATE()
END
GO

-- Whether the session's user may call the service ("Namespace.Class::Method", 056 PermissionsServiceHelper): the
-- session is open, and the service is either not listed in prod_service or is in a facility on which one of the
-- user's roles has the "Enabled" permission.
IF OBJECT_ID(N'[dbo].[webservice_cancallservice]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[webservice_cancallservice]
GO
CREATE PROCEDURE [dbo].[webservice_cancallservice]
    @token NVARCHAR(64),
    @servicename NVARCHAR(512),
    @result BIT OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @user_id INT
    EXEC [dbo].[webservice_getsessionuserid] @token, @user_id OUTPUT

    SET @result = 0
    IF @user_id = 0 RETURN

    IF NOT EXISTS (SELECT * FROM [dbo].[prod_service] WHERE [name] = @servicename)
        OR EXISTS (
            SELECT      *
            FROM        [dbo].[prod_service] AS sv
            INNER JOIN  [dbo].[prod_facility_service] AS fs ON fs.[service_id] = sv.[service_id]
            INNER JOIN  [dbo].[prod_product_role_facility_permission] AS fp ON fp.[facility_id] = fs.[facility_id]
            INNER JOIN  [dbo].[prod_permission] AS p ON p.[permission_id] = fp.[permission_id] AND p.[name] = N'Enabled'
            INNER JOIN  [dbo].[prod_product_role] AS pr ON pr.[product_role_id] = fp.[product_role_id]
            INNER JOIN  [dbo].[prod_product_role_user] AS ru ON ru.[product_id] = pr.[product_id] AND ru.[role_id] = pr.[role_id]
            WHERE       sv.[name] = @servicename
            AND         ru.[user_id] = @user_id)
        SET @result = 1
END
GO
