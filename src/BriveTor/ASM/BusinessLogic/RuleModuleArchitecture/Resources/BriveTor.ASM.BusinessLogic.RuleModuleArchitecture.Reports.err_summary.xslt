<?xml version="1.0" encoding="utf-8"?>
<!-- The issues by rule (RuleModuleManager.GetReportData, resolution err_summary: 004 AppByError.GetErrSummary's report XML): each active rule group and its rules, with how many of the selected applications each rule affects, the action chosen for it, and the applications (those only licensed to assessment level counted, not shown). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Issues by rule</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Issues by rule</xsl:with-param></xsl:call-template>
        <p><xsl:value-of select="@selected-analysed-apps-count"/> applications selected of <xsl:value-of select="@analysed-apps-count"/> analysed.</p>
        <xsl:for-each select="group">
          <h3 title="{@desc}"><xsl:value-of select="@name"/></h3>
          <table class="report">
            <tr><th>Rule</th><th>RAG</th><th>Applications</th><th>%</th><th>Action</th><th>Description</th></tr>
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
                <td><xsl:value-of select="@action_name"/><xsl:if test="@sub_action_name != ''">: <xsl:value-of select="@sub_action_name"/></xsl:if></td>
                <td><xsl:value-of select="@mani"/></td>
              </tr>
              <tr>
                <td colspan="6">
                  <xsl:for-each select="app">
                    <a href="{$link}&amp;FRMKEY_RESOLUTION=app_detail&amp;FRMKEY_APP_SID={@sid}"><xsl:value-of select="@name"/> <xsl:value-of select="@version"/></a>
                    <xsl:if test="position() != last()">, </xsl:if>
                  </xsl:for-each>
                  <xsl:if test="hidden"> (and <xsl:value-of select="hidden/@count"/> licensed to assessment level only)</xsl:if>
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
