-- prod_forwardpath_logic.GetModuleMultipleApplicationDetails: the selected applications ({SELECTED_APPS}, a line
-- "INSERT INTO #selectedapps VALUES (<application id>)" each) and, for each module but Custom Reports, their rows of the
-- module's reporting repository ({MAIN_QUERY}, prod_forwardpath_getmodulemultipleappdetails_permodule.sql a module,
-- UNIONed).
CREATE TABLE #selectedapps ([application_id] INT NOT NULL)
{SELECTED_APPS}
{MAIN_QUERY}
DROP TABLE #selectedapps
