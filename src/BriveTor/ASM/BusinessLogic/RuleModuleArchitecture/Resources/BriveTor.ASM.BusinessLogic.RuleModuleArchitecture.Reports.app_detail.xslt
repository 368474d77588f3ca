<?xml version="1.0" encoding="utf-8"?>
<!-- An application's detail (RuleModuleManager.GetReportData, resolution app_detail: 004 AppDetail.GetReport's report XML): the application's attributes and RAG, then each rule it triggered, by rule group, with the rule's RAG, manifestation and remediation and the findings (microcells) behind it, a row each. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Application detail</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Application detail</xsl:with-param></xsl:call-template>
        <table class="attributes">
          <xsl:for-each select="attributes/attribute">
            <tr><th><xsl:value-of select="@name"/></th><td><xsl:value-of select="@value"/></td></tr>
          </xsl:for-each>
        </table>
        <p>
          RAG: <xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_mod_rag"/></xsl:call-template>
          <xsl:if test="@cst_mod_rag != @std_mod_rag"> (standard: <xsl:call-template name="rag"><xsl:with-param name="rag" select="@std_mod_rag"/></xsl:call-template>)</xsl:if>
          <xsl:if test="@site_completion"> Site completion: <xsl:value-of select="@site_completion"/></xsl:if>
        </p>
        <xsl:for-each select="col">
          <div class="rule">
            <h3 title="{@desc}"><xsl:value-of select="@name"/>: <xsl:value-of select="row/@name"/></h3>
            <p>
              RAG:
              <xsl:choose>
                <xsl:when test="row/@cst_rule_rag"><xsl:call-template name="rag"><xsl:with-param name="rag" select="row/@cst_rule_rag"/></xsl:call-template></xsl:when>
                <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="row/@std_rule_rag"/></xsl:call-template></xsl:otherwise>
              </xsl:choose>
            </p>
            <p class="manifestation"><xsl:value-of select="row/@manifestation"/></p>
            <p class="remediation"><xsl:value-of select="row/@remediation"/></p>
            <xsl:variable name="findings" select="row/cell/*[local-name() = 'μcell']"/>
            <xsl:if test="$findings">
              <table class="report">
                <tr><xsl:for-each select="$findings[1]/*[local-name() != 'pagerefcell']"><th><xsl:value-of select="local-name()"/></th></xsl:for-each></tr>
                <xsl:for-each select="$findings">
                  <tr><xsl:for-each select="*[local-name() != 'pagerefcell']"><td><xsl:value-of select="."/></td></xsl:for-each></tr>
                </xsl:for-each>
              </table>
            </xsl:if>
          </div>
        </xsl:for-each>
        <p class="seconds">Made in <xsl:value-of select="@seconds"/> seconds.</p>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
