<?xml version="1.0" encoding="utf-8"?>
<!-- A module's default summary (004 Report.SummaryXSL, over Report.GetAppGroupSummary's report XML): how many of the
     applications stand at each RAG, then the module's rule groups and rules. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
<!--COUNT_RAGS_SNIPPET_REPLACEABLE-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Summary</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Summary</xsl:with-param></xsl:call-template>
        <p><xsl:value-of select="@description"/></p>
        <xsl:call-template name="count_rags"><xsl:with-param name="rows" select="row"/></xsl:call-template>
        <xsl:for-each select="module-definition/group">
          <h3 title="{@desc}"><xsl:value-of select="@name"/></h3>
          <ul>
            <xsl:for-each select="rule">
              <li><b><xsl:value-of select="@name"/></b> (<xsl:call-template name="rag"><xsl:with-param name="rag" select="@std_rule_rag"/></xsl:call-template>): <xsl:value-of select="@desc"/></li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
