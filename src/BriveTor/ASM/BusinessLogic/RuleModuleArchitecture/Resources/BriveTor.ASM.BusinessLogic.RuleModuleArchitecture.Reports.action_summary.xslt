<?xml version="1.0" encoding="utf-8"?>
<!-- The assessment by action (RuleModuleManager.GetReportData, resolution action_summary: 004 AssessmentByAction.GetReport's report XML): the applications with their RAGs and, a column each action, how many of their issues each action answers. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Assessment by action</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Assessment by action</xsl:with-param></xsl:call-template>
        <table class="report">
          <tr>
            <th>Application</th><th>Manufacturer</th><th>Version</th><th>RAG</th><th>RAG after actions</th><th>Complexity</th>
            <xsl:for-each select="actions/action"><th><xsl:value-of select="."/></th></xsl:for-each>
            <th>Total</th>
          </tr>
          <xsl:for-each select="apps/app">
            <tr>
              <td><a href="{$link}&amp;FRMKEY_RESOLUTION=action_detail&amp;FRMKEY_APP_SID={@sid}"><xsl:value-of select="@prod"/></a></td>
              <td><xsl:value-of select="@manu"/></td>
              <td><xsl:value-of select="@ver"/></td>
              <xsl:choose>
                <xsl:when test="@locked = 1"><td colspan="3">Locked</td></xsl:when>
                <xsl:otherwise>
                  <td>
                    <xsl:choose>
                      <xsl:when test="@user_journal_rag"><xsl:call-template name="journal_rag"><xsl:with-param name="journal" select="@user_journal_rag"/></xsl:call-template></xsl:when>
                      <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_mod_rag"/></xsl:call-template></xsl:otherwise>
                    </xsl:choose>
                  </td>
                  <td><xsl:call-template name="rag"><xsl:with-param name="rag" select="@max_post_action_rag"/></xsl:call-template></td>
                  <td><xsl:value-of select="@max_act_comp_rag"/></td>
                </xsl:otherwise>
              </xsl:choose>
              <xsl:for-each select="actions/action"><td><xsl:value-of select="@count"/></td></xsl:for-each>
              <td><xsl:value-of select="actions/@total"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
