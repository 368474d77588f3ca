<?xml version="1.0" encoding="utf-8"?>
<!-- The quick start (RuleModuleManager.GetReportData, resolution quick_start: 004 Report.GetQuickStart's report XML): the selected applications by RAG, then each active rule group's rules with how many applications they affect and which. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
<!--COUNT_QS_RAGS_SNIPPET_REPLACEABLE-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Quick start</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Quick start</xsl:with-param></xsl:call-template>
        <p><xsl:value-of select="@selected-analysed-apps-count"/> applications selected of <xsl:value-of select="@analysed-apps-count"/> analysed.</p>
        <xsl:call-template name="count_qs_rags"><xsl:with-param name="apps" select="selected_applications/selected_application"/></xsl:call-template>
        <xsl:for-each select="group">
          <h3 title="{@desc}"><xsl:value-of select="@name"/></h3>
          <table class="report">
            <tr><th>Rule</th><th>RAG</th><th>Applications</th><th>%</th><th>Applications affected</th></tr>
            <xsl:for-each select="rule">
              <tr>
                <td title="{@desc}"><xsl:value-of select="@name"/></td>
                <td>
                  <xsl:choose>
                    <xsl:when test="@cst_rule_rag"><xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_rule_rag"/></xsl:call-template></xsl:when>
                    <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="@rag"/></xsl:call-template></xsl:otherwise>
                  </xsl:choose>
                </td>
                <td><xsl:value-of select="@count"/></td>
                <td><xsl:value-of select="@percent"/></td>
                <td>
                  <xsl:for-each select="app">
                    <xsl:value-of select="@name"/><xsl:text> </xsl:text><xsl:value-of select="@version"/>
                    <xsl:if test="position() != last()">, </xsl:if>
                  </xsl:for-each>
                </td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
        <p class="seconds">Made in <xsl:value-of select="@seconds"/> seconds.</p>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
