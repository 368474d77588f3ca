<?xml version="1.0" encoding="utf-8"?>
<!-- The Windows Server 2008 R2 module's summary: the report XML that Report.GetAppGroupSummary (004) builds (a row an application, its
     module RAG cell and a cell a rule group, the groups as col elements) as an HTML table. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:template match="/report">
    <html>
      <head>
        <title><xsl:value-of select="@name"/></title>
      </head>
      <body>
        <h1><xsl:value-of select="@name"/></h1>
        <p><xsl:value-of select="@description"/></p>
        <p><xsl:value-of select="@time"/></p>
        <table class="summary">
          <tr>
            <th>Application</th>
            <th>Manufacturer</th>
            <th>Version</th>
            <th>Server 2008 R2</th>
            <xsl:for-each select="col">
              <th title="{@desc}"><xsl:value-of select="@name"/></th>
            </xsl:for-each>
          </tr>
          <xsl:for-each select="row">
            <xsl:variable name="row" select="."/>
            <xsl:variable name="rag" select="(cell[@col-ref='module_rag']/@cst_mod_rag | cell[@col-ref='module_rag']/@std_mod_rag)[1]"/>
            <tr>
              <td><xsl:value-of select="@name"/></td>
              <td><xsl:value-of select="@manufacturer"/></td>
              <td><xsl:value-of select="@version"/></td>
              <td class="rag{$rag}">
                <xsl:choose>
                  <xsl:when test="$rag = 10">Red</xsl:when>
                  <xsl:when test="$rag = 5">Amber</xsl:when>
                  <xsl:when test="$rag = 0">Green</xsl:when>
                  <xsl:otherwise>Not analysed</xsl:otherwise>
                </xsl:choose>
              </td>
              <xsl:for-each select="../col">
                <td><xsl:value-of select="$row/cell[@col-ref = current()/@id]/@μcell_count"/></td>
              </xsl:for-each>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
