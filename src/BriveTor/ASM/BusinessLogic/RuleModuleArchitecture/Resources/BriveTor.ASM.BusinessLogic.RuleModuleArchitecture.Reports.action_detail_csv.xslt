<?xml version="1.0" encoding="utf-8"?>
<!-- The actions of the selected applications as CSV (RuleModuleManager.GetReportData, resolution action_detail_csv): 004 AllAppActionDetails.GetReport writes the CSV itself (the columns and rows of its query), which the report extractor keeps as it is; a report in XML comes out as its text. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:template match="/"><xsl:value-of select="."/></xsl:template>
</xsl:stylesheet>
