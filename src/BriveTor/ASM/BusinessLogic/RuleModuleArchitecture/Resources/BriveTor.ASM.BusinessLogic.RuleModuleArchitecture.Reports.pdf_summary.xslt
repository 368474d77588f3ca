<?xml version="1.0" encoding="utf-8"?>
<!-- The module's application summary as a PDF (RuleModuleManager.GetReportData, resolution pdf_summary: 004 Report.GetAppGroupSummary's report XML, as for app_group_summary), in the report markup 044 ReportExtractor.RetrievePdf publishes with Siberix (styles, text, the module's image, links): the title, how many applications stand at each RAG, then a line each application with its RAG. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" omit-xml-declaration="yes"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
<!--INSERT_REPORT_ICON_SNIPPET-->
  <xsl:template match="/report">
    <xsl:variable name="rags" select="row/cell[@col-ref = 'module_rag']"/>
    <Report>
      <Style Id="HeaderH1"><Font Name="Arial" Size="16" Bold="True"/><Brush Color="#000000"/></Style>
      <Style Id="HeaderH2"><Font Name="Arial" Size="12" Bold="True"/><Brush Color="#000000"/></Style>
      <Style Id="Text"><Font Name="Arial" Size="10"/><Brush Color="#000000"/></Style>
      <Style Id="Footer"><Font Name="Arial" Size="8"/><Brush Color="#808080"/></Style>
      <xsl:call-template name="report_icon"/>
      <Text Style="HeaderH1"><xsl:value-of select="@name"/> - Summary</Text>
      <Text Style="Text"><xsl:value-of select="@module-group"/></Text>
      <Text Style="Text">Generated <xsl:value-of select="@time"/> for <xsl:value-of select="@user"/></Text>
      <Text Style="HeaderH2">Applications by RAG</Text>
      <Text Style="Text">
        <xsl:text>Red: </xsl:text><xsl:value-of select="count($rags[@cst_mod_rag = 10] | $rags[not(@cst_mod_rag)][@std_mod_rag = 10])"/>
        <xsl:text>, Amber: </xsl:text><xsl:value-of select="count($rags[@cst_mod_rag = 5] | $rags[not(@cst_mod_rag)][@std_mod_rag = 5])"/>
        <xsl:text>, Green: </xsl:text><xsl:value-of select="count($rags[@cst_mod_rag = 0] | $rags[not(@cst_mod_rag)][@std_mod_rag = 0])"/>
        <xsl:text>, of </xsl:text><xsl:value-of select="count(row)"/>
      </Text>
      <Text Style="HeaderH2"><xsl:value-of select="@rows-name"/></Text>
      <xsl:for-each select="row">
        <xsl:variable name="rag" select="cell[@col-ref = 'module_rag']"/>
        <Text Style="Text">
          <xsl:value-of select="@name"/><xsl:text> </xsl:text><xsl:value-of select="@version"/>
          <xsl:text> (</xsl:text><xsl:value-of select="@manufacturer"/><xsl:text>): </xsl:text>
          <xsl:variable name="rag_text">
            <xsl:choose>
              <xsl:when test="@hidden_rag = 1">Locked</xsl:when>
              <xsl:when test="$rag/@user_journal_rag"><xsl:call-template name="journal_rag"><xsl:with-param name="journal" select="$rag/@user_journal_rag"/></xsl:call-template></xsl:when>
              <xsl:when test="$rag/@cst_mod_rag"><xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@cst_mod_rag"/></xsl:call-template></xsl:when>
              <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="$rag/@std_mod_rag"/></xsl:call-template></xsl:otherwise>
            </xsl:choose>
          </xsl:variable>
          <xsl:value-of select="$rag_text"/>
        </Text>
      </xsl:for-each>
      <Text Style="Footer">Copyright [%CURRENT_YEAR%] BriveTor</Text>
    </Report>
  </xsl:template>

  <xsl:template match="/error">
    <Report><Text>There is no report data for the selected applications. <xsl:value-of select="@reason"/></Text></Report>
  </xsl:template>
</xsl:stylesheet>
