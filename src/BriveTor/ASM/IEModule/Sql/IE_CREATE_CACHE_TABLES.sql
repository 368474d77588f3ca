-- IE_CREATE_CACHE_TABLES (and FF_CREATE_CACHE_TABLES): the web application modules' caches for the applications
-- about to be analysed on the image's operating system ({OS_ID}): the applications are marked as cached
-- (iemodule_app_map, which WebAppModule.GetAppIds reads), and the system's Internet Explorer security zone settings
-- (iemodule_Zones), ActiveX compatibility flags (iemodule_ActiveXCompatData), alternate class ids
-- (iemodule_AlternateCLSID) and the classes marked safe for scripting or initialisation
-- (iemodule_ActiveXSafeCategories) are read from its registry and the applications' registry.
INSERT INTO [dbo].[iemodule_app_map] (app_id)
SELECT a.application_id
FROM [dbo].[asm_application] a
WHERE a.application_id IN ({APP_IDS})
  AND a.application_id NOT IN (SELECT m.app_id FROM [dbo].[iemodule_app_map] m);

DELETE FROM [dbo].[iemodule_Zones];
INSERT INTO [dbo].[iemodule_Zones] (zone, setting, data)
SELECT DISTINCT RIGHT(k.path, 1), v.value, rv.data
FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
WHERE rv.os_id = {OS_ID}
  AND k.path LIKE '%\Internet Settings\Zones\[0-4]';

DELETE FROM [dbo].[iemodule_ActiveXCompatData];
INSERT INTO [dbo].[iemodule_ActiveXCompatData] (clsid, data)
SELECT DISTINCT UPPER(RIGHT(k.path, 38)), rv.data
FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
WHERE rv.os_id = {OS_ID}
  AND k.path LIKE '%\ActiveX Compatibility\{%}'
  AND v.value = 'Compatibility Flags';

DELETE FROM [dbo].[iemodule_AlternateCLSID];
INSERT INTO [dbo].[iemodule_AlternateCLSID] (clsid)
SELECT DISTINCT UPPER(RIGHT(k.path, 38))
FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
INNER JOIN [dbo].[snap_regvalue] v ON v.regvalue_id = rv.regvalue_id
WHERE rv.os_id = {OS_ID}
  AND k.path LIKE '%\ActiveX Compatibility\{%}'
  AND v.value = 'AlternateCLSID';

-- safe for scripting {7DD95801-...} and safe for initialising {7DD95802-...}
DELETE FROM [dbo].[iemodule_ActiveXSafeCategories];
INSERT INTO [dbo].[iemodule_ActiveXSafeCategories] (clsid)
SELECT UPPER(SUBSTRING(k.path, CHARINDEX('\CLSID\{', k.path) + 7, 38))
FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
INNER JOIN [dbo].[snap_regkey] k ON k.regkey_id = rv.regkey_id
WHERE rv.os_id = {OS_ID}
  AND k.path LIKE '%\CLSID\{%}\Implemented Categories\{7DD9580[12]-9882-11CF-9FA9-00AA006C42C4}'
UNION
SELECT UPPER(SUBSTRING(r.[key], CHARINDEX('CLSID\{', r.[key]) + 6, 38))
FROM [dbo].[msi_registry] r
WHERE r.application_id IN ({APP_IDS})
  AND r.[key] LIKE '%CLSID\{%}\Implemented Categories\{7DD9580[12]-9882-11CF-9FA9-00AA006C42C4}';
