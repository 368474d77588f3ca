<?xml version="1.0" encoding="utf-8"?>
<!-- Vista SP2 summary: the module's application group summary (Report.GetAppGroupSummary) as HTML.
     /report carries the module, /report/col the module RAG and rule group columns, /report/row an application
     with a cell per column: the module RAG (std_mod_rag, or the customised cst_mod_rag) and each group's issue count. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" encoding="utf-8" />

  <xsl:template match="/">
    <html>
      <head>
        <title><xsl:value-of select="report/@module_name" /></title>
        <style type="text/css">
          body { font-family: Tahoma, Arial, sans-serif; font-size: 9pt; }
          table { border-collapse: collapse; }
          th, td { border: 1px solid #c0c0c0; padding: 2px 6px; text-align: left; }
          th { background-color: #e8e8e8; }
          .rag-red { background-color: #ff6060; }
          .rag-amber { background-color: #ffc040; }
          .rag-green { background-color: #60c060; }
        </style>
      </head>
      <body>
        <xsl:apply-templates select="report" />
        <xsl:if test="not(report)">
          <p>Vista SP2: no report data.</p>
        </xsl:if>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="report">
    <h1><xsl:value-of select="@module_name" /></h1>
    <p><xsl:value-of select="@description" /></p>
    <p>Generated <xsl:value-of select="@time" /></p>
    <table>
      <tr>
        <th>Application</th>
        <th>Manufacturer</th>
        <th>Version</th>
        <th>Result</th>
        <xsl:for-each select="col[position() &gt; 1]">
          <th title="{@desc}"><xsl:value-of select="@name" /></th>
        </xsl:for-each>
      </tr>
      <xsl:apply-templates select="row" />
    </table>
  </xsl:template>

  <xsl:template match="row">
    <xsl:variable name="row" select="." />
    <xsl:variable name="module_cell" select="cell[@col-ref = 'module_rag']" />
    <xsl:variable name="rag">
      <xsl:choose>
        <xsl:when test="$module_cell/@cst_mod_rag"><xsl:value-of select="$module_cell/@cst_mod_rag" /></xsl:when>
        <xsl:otherwise><xsl:value-of select="$module_cell/@std_mod_rag" /></xsl:otherwise>
      </xsl:choose>
    </xsl:variable>
    <tr>
      <td><xsl:value-of select="@name" /></td>
      <td><xsl:value-of select="@manufacturer" /></td>
      <td><xsl:value-of select="@version" /></td>
      <xsl:choose>
        <xsl:when test="$rag &gt;= 10"><td class="rag-red">Red</td></xsl:when>
        <xsl:when test="$rag &gt;= 5"><td class="rag-amber">Amber</td></xsl:when>
        <xsl:when test="$rag &gt;= 0 and string($rag) != ''"><td class="rag-green">Green</td></xsl:when>
        <xsl:otherwise><td>Not analysed</td></xsl:otherwise>
      </xsl:choose>
      <xsl:for-each select="../col[position() &gt; 1]">
        <td><xsl:value-of select="$row/cell[@col-ref = current()/@id]/@μcell_count" /></td>
      </xsl:for-each>
    </tr>
  </xsl:template>
</xsl:stylesheet>
