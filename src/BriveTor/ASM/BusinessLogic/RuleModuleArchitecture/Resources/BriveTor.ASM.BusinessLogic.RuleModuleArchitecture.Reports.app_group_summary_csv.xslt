<?xml version="1.0" encoding="utf-8"?>
<!-- The module's application summary as CSV (RuleModuleManager.GetReportData, resolution app_group_summary_csv: 004 Report.GetAppGroupSummary's report XML, as for app_group_summary): a line each application with its RAG, its counts by rule group and its attributes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
  <xsl:template match="/report">
    <xsl:call-template name="csv"><xsl:with-param name="value" select="@rows-name"/></xsl:call-template>
    <xsl:text>,Manufacturer,Version,Source,State,RAG</xsl:text>
    <xsl:for-each select="col[position() &gt; 1]"><xsl:text>,</xsl:text><xsl:call-template name="csv"><xsl:with-param name="value" select="@name"/></xsl:call-template></xsl:for-each>
    <xsl:for-each select="attheader"><xsl:text>,</xsl:text><xsl:call-template name="csv"><xsl:with-param name="value" select="@name"/></xsl:call-template></xsl:for-each>
    <xsl:text>&#13;&#10;</xsl:text>
    <xsl:for-each select="row">
      <xsl:variable name="rag" select="cell[@col-ref = 'module_rag']"/>
      <xsl:variable name="row" select="."/>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@name"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@manufacturer"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@version"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@source"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@app_state"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:variable name="rag_text">
        <xsl:choose>
          <xsl:when test="@hidden_rag = 1">Locked</xsl:when>
          <xsl:when test="$rag/@user_journal_rag"><xsl:call-template name="journal_rag"><xsl:with-param name="journal" select="$rag/@user_journal_rag"/></xsl:call-template></xsl:when>
          <xsl:when test="$rag/@cst_mod_rag"><xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@cst_mod_rag"/></xsl:call-template></xsl:when>
          <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@std_mod_rag"/></xsl:call-template></xsl:otherwise>
        </xsl:choose>
      </xsl:variable>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="$rag_text"/></xsl:call-template>
      <xsl:for-each select="cell[@col-ref != 'module_rag']"><xsl:text>,</xsl:text><xsl:value-of select="@*[local-name() = 'μcell_count']"/></xsl:for-each>
      <xsl:for-each select="/report/attheader">
        <xsl:variable name="name" select="@name"/>
        <xsl:text>,</xsl:text><xsl:call-template name="csv"><xsl:with-param name="value" select="$row/attribute[@name = $name]/@value"/></xsl:call-template>
      </xsl:for-each>
      <xsl:text>&#13;&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>

  <!-- a CSV field: the value in quotes, its quotes doubled -->
  <xsl:template name="csv">
    <xsl:param name="value"/>
    <xsl:text>"</xsl:text>
    <xsl:call-template name="quotes"><xsl:with-param name="text" select="string($value)"/></xsl:call-template>
    <xsl:text>"</xsl:text>
  </xsl:template>
  <xsl:template name="quotes">
    <xsl:param name="text"/>
    <xsl:choose>
      <xsl:when test="contains($text, '&quot;')">
        <xsl:value-of select="substring-before($text, '&quot;')"/><xsl:text>""</xsl:text>
        <xsl:call-template name="quotes"><xsl:with-param name="text" select="substring-after($text, '&quot;')"/></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$text"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="/error">
    <xsl:text>There is no report data for the selected applications. </xsl:text><xsl:value-of select="@reason"/>
  </xsl:template>
</xsl:stylesheet>
