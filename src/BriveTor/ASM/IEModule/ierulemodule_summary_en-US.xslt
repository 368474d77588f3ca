<?xml version="1.0" encoding="utf-8"?>
<!-- The web application modules' summary (Internet Explorer's, and Firefox's too): the application group summary XML
     (004 Report.GetAppGroupSummary: report, row and its module_rag cell, module-definition) as HTML, an application a
     row with its RAG, then the report's groups and rules. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>

  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/></title>
      </head>
      <body>
        {TECH_PREVIEW_BANNER}
        <h1><xsl:value-of select="@name"/></h1>
        <p><xsl:value-of select="@description"/></p>
        <p>Generated <xsl:value-of select="@time"/></p>
        <table border="1" cellspacing="0" cellpadding="3">
          <tr>
            <th>Application</th>
            <th>Manufacturer</th>
            <th>Version</th>
            <th>Source</th>
            <th>RAG</th>
          </tr>
          <xsl:for-each select="row">
            <xsl:variable name="cell" select="cell[@col-ref = 'module_rag']"/>
            <tr>
              <td><xsl:value-of select="@name"/></td>
              <td><xsl:value-of select="@manufacturer"/></td>
              <td><xsl:value-of select="@version"/></td>
              <td><xsl:value-of select="@source"/></td>
              <td>
                <xsl:call-template name="rag">
                  <xsl:with-param name="rag">
                    <xsl:choose>
                      <xsl:when test="$cell/@cst_mod_rag"><xsl:value-of select="$cell/@cst_mod_rag"/></xsl:when>
                      <xsl:otherwise><xsl:value-of select="$cell/@std_mod_rag"/></xsl:otherwise>
                    </xsl:choose>
                  </xsl:with-param>
                </xsl:call-template>
              </td>
            </tr>
          </xsl:for-each>
        </table>
        <xsl:for-each select="module-definition/group">
          <h2><xsl:value-of select="@name"/></h2>
          <p><xsl:value-of select="@desc"/></p>
          <ul>
            <xsl:for-each select="rule">
              <li>
                <b><xsl:value-of select="@name"/></b>
                (<xsl:call-template name="rag"><xsl:with-param name="rag" select="@std_rule_rag"/></xsl:call-template>):
                <xsl:value-of select="@desc"/>
              </li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="/error">
    <html><body><p>No report data for the selected applications.</p></body></html>
  </xsl:template>

  <xsl:template name="rag">
    <xsl:param name="rag"/>
    <xsl:choose>
      <xsl:when test="$rag = 10">Red</xsl:when>
      <xsl:when test="$rag = 5">Amber</xsl:when>
      <xsl:when test="$rag = 0">Green</xsl:when>
      <xsl:otherwise>Not analysed</xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
