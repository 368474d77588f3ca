<?xml version="1.0" encoding="utf-8"?>
<!-- The module's application summary (RuleModuleManager.GetReportData, resolution app_group_summary: 004 Report.GetAppGroupSummary's report XML): the applications with their module RAG, then the module's rule groups and rules. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
<!--COUNT_RAGS_SNIPPET_REPLACEABLE-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Application summary</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Application summary</xsl:with-param></xsl:call-template>
        <xsl:call-template name="count_rags"><xsl:with-param name="rows" select="row"/></xsl:call-template>
        <table class="report">
          <tr>
            <th><xsl:value-of select="@rows-name"/></th><th>Manufacturer</th><th>Version</th><th>Source</th><th>State</th><th>RAG</th>
            <xsl:for-each select="col[position() &gt; 1]"><th title="{@desc}"><xsl:value-of select="@name"/></th></xsl:for-each>
            <xsl:for-each select="attheader"><th><xsl:value-of select="@name"/></th></xsl:for-each>
          </tr>
          <xsl:for-each select="row">
            <xsl:variable name="rag" select="cell[@col-ref = 'module_rag']"/>
            <xsl:variable name="row" select="."/>
            <tr>
              <td><a href="{$link}&amp;FRMKEY_RESOLUTION=app_detail&amp;FRMKEY_APP_SID={@app-sid}"><xsl:value-of select="@name"/></a></td>
              <td><xsl:value-of select="@manufacturer"/></td>
              <td><xsl:value-of select="@version"/></td>
              <td><xsl:value-of select="@source"/></td>
              <td><xsl:value-of select="@app_state"/></td>
              <td>
                <xsl:choose>
                  <xsl:when test="@hidden_rag = 1">Locked</xsl:when>
                  <xsl:when test="$rag/@user_journal_rag">
                    <xsl:call-template name="journal_rag"><xsl:with-param name="journal" select="$rag/@user_journal_rag"/></xsl:call-template>
                  </xsl:when>
                  <xsl:when test="$rag/@cst_mod_rag">
                    <xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@cst_mod_rag"/></xsl:call-template>
                  </xsl:when>
                  <xsl:otherwise>
                    <xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@std_mod_rag"/></xsl:call-template>
                  </xsl:otherwise>
                </xsl:choose>
              </td>
              <xsl:for-each select="cell[@col-ref != 'module_rag']"><td><xsl:value-of select="@*[local-name() = 'μcell_count']"/></td></xsl:for-each>
              <xsl:for-each select="/report/attheader">
                <xsl:variable name="name" select="@name"/>
                <td><xsl:value-of select="$row/attribute[@name = $name]/@value"/></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
        <xsl:for-each select="module-definition/group">
          <h3 title="{@desc}"><xsl:value-of select="@name"/></h3>
          <ul>
            <xsl:for-each select="rule">
              <li><b><xsl:value-of select="@name"/></b> (<xsl:call-template name="rag"><xsl:with-param name="rag" select="@std_rule_rag"/></xsl:call-template>): <xsl:value-of select="@desc"/></li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
        <p class="seconds">Made in <xsl:value-of select="@seconds"/> seconds.</p>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
