-- Run at each logon (044 Authoriser): the sessions whose time is out are closed (logged off at their timeout).
UPDATE      [dbo].[prod_session]
SET         [logoff_time] = [timeout_time]
WHERE       [logoff_time] IS NULL
AND         [timeout_time] < GETUTCDATE()
