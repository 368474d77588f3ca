<?xml version="1.0" encoding="utf-8"?>
<!-- An application's remediation by action (RuleModuleManager.GetReportData, resolution action_detail: 004 RemediationByAction.GetReport's report XML): the application's attributes and RAGs, then by module the actions and sub-actions its issues need, with their cost and the rules each answers and the findings behind them. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]ObtainReport.aspx?FRMKEY_TOKEN=', /report/@token, '&amp;FRMKEY_MODULE_ID=', /report/@rule_module)"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
<!--REPORT_TITLE_SNIPPET-->
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/> - Remediation by action</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <!--FORM_DATA_INSERT-->
        {TECH_PREVIEW_BANNER}
        <xsl:call-template name="report_title"><xsl:with-param name="subject">Remediation by action</xsl:with-param></xsl:call-template>
        <table class="attributes">
          <xsl:for-each select="attributes/attribute">
            <tr><th><xsl:value-of select="@name"/></th><td><xsl:value-of select="@value"/></td></tr>
          </xsl:for-each>
        </table>
        <xsl:for-each select="app">
          <p>
            RAG: <xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_mod_rag"/></xsl:call-template>;
            after the actions: <xsl:call-template name="rag"><xsl:with-param name="rag" select="@action_rag"/></xsl:call-template>;
            complexity: <xsl:call-template name="rag"><xsl:with-param name="rag" select="@complexity_rag"/></xsl:call-template>
            <xsl:if test="@site_completion">; site completion: <xsl:value-of select="@site_completion"/></xsl:if>
          </p>
        </xsl:for-each>
        <xsl:for-each select="product/module">
          <h3><xsl:value-of select="../@id"/>: <xsl:value-of select="@name"/></h3>
          <xsl:for-each select="action">
            <h4>
              <xsl:value-of select="@name"/> (<xsl:call-template name="rag"><xsl:with-param name="rag" select="@rag"/></xsl:call-template>
              <xsl:if test="@complexity != ''">, <xsl:value-of select="@complexity"/></xsl:if>)
            </h4>
            <p><xsl:value-of select="@description"/></p>
            <xsl:for-each select="subaction">
              <h5><xsl:value-of select="@name"/><xsl:if test="@cost != '0'"> (cost <xsl:value-of select="@cost"/>)</xsl:if></h5>
              <table class="report">
                <tr><th>Rule</th><th>Rule group</th><th>RAG</th><th>Remediation</th><th>Findings</th></tr>
                <xsl:for-each select="rule">
                  <tr>
                    <td title="{@manifestation}"><xsl:value-of select="@name"/></td>
                    <td title="{@group_desc}"><xsl:value-of select="@group_name"/></td>
                    <td>
                      <xsl:choose>
                        <xsl:when test="@cst_rule_rag"><xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_rule_rag"/></xsl:call-template></xsl:when>
                        <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="@std_rule_rag"/></xsl:call-template></xsl:otherwise>
                      </xsl:choose>
                    </td>
                    <td><xsl:value-of select="@remediation"/></td>
                    <td>
                      <xsl:for-each select="detail">
                        <xsl:variable name="detail" select="."/>
                        <table class="findings">
                          <tr><xsl:for-each select="@*"><th><xsl:value-of select="."/></th></xsl:for-each></tr>
                          <xsl:for-each select="trigger">
                            <xsl:variable name="trigger" select="."/>
                            <tr><xsl:for-each select="$detail/@*"><xsl:variable name="col" select="local-name()"/><td><xsl:value-of select="$trigger/@*[local-name() = $col]"/></td></xsl:for-each></tr>
                          </xsl:for-each>
                        </table>
                      </xsl:for-each>
                    </td>
                  </tr>
                </xsl:for-each>
              </table>
            </xsl:for-each>
          </xsl:for-each>
        </xsl:for-each>
        <p class="seconds">Made in <xsl:value-of select="@seconds"/> seconds.</p>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>There is no report data for the selected applications. <xsl:value-of select="@reason"/></p></body></html>
  </xsl:template>
</xsl:stylesheet>
