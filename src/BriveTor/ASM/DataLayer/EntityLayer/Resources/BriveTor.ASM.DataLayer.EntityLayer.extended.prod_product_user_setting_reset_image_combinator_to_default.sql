-- The users' image choices (their settings named after images) go, so the reports show the default images again.
DELETE      us
FROM        [dbo].[prod_product_user_setting] AS us
INNER JOIN  [dbo].[prod_setting] AS s ON s.[setting_id] = us.[setting_id]
WHERE       s.[setting] LIKE N'%image%'
