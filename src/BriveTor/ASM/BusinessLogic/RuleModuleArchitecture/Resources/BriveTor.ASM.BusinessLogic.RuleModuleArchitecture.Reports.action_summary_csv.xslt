<?xml version="1.0" encoding="utf-8"?>
<!-- The assessment by action as CSV (RuleModuleManager.GetReportData, resolution action_summary_csv: 004 AssessmentByAction.GetReport's report XML, as for action_summary): a line each application with its RAGs and, a column each action, how many of its issues each action answers. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
<!--INSERT_RAG_SNIPPET_REPLACEABLE-->
  <xsl:template match="/report">
    <xsl:text>Application,Manufacturer,Version,RAG,RAG after actions,Complexity</xsl:text>
    <xsl:for-each select="actions/action"><xsl:text>,</xsl:text><xsl:call-template name="csv"><xsl:with-param name="value" select="."/></xsl:call-template></xsl:for-each>
    <xsl:text>,Total&#13;&#10;</xsl:text>
    <xsl:for-each select="apps/app">
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@prod"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@manu"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:call-template name="csv"><xsl:with-param name="value" select="@ver"/></xsl:call-template><xsl:text>,</xsl:text>
      <xsl:choose>
        <xsl:when test="@locked = 1"><xsl:text>Locked,Locked,Locked</xsl:text></xsl:when>
        <xsl:otherwise>
          <xsl:choose>
            <xsl:when test="@user_journal_rag"><xsl:call-template name="journal_rag"><xsl:with-param name="journal" select="@user_journal_rag"/></xsl:call-template></xsl:when>
            <xsl:otherwise><xsl:call-template name="rag"><xsl:with-param name="rag" select="@cst_mod_rag"/></xsl:call-template></xsl:otherwise>
          </xsl:choose>
          <xsl:text>,</xsl:text><xsl:call-template name="rag"><xsl:with-param name="rag" select="@max_post_action_rag"/></xsl:call-template>
          <xsl:text>,</xsl:text><xsl:value-of select="@max_act_comp_rag"/>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:for-each select="actions/action"><xsl:text>,</xsl:text><xsl:value-of select="@count"/></xsl:for-each>
      <xsl:text>,</xsl:text><xsl:value-of select="actions/@total"/>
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
