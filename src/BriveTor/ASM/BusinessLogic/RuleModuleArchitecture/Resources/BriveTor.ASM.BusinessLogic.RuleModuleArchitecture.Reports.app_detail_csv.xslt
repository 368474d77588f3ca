<?xml version="1.0" encoding="utf-8"?>
<!-- The issues of the selected applications as CSV (RuleModuleManager.GetReportData, resolution app_detail_csv): 004 AllAppIssueDetails.GetReport writes the CSV itself (a line each issue: the application, the rule, its risks, the application's attributes and the issue's fields), which the report extractor keeps as it is; a report in XML comes out as its text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:template match="/"><xsl:value-of select="."/></xsl:template>
</xsl:stylesheet>
