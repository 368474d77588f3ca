<?xml version="1.0" encoding="utf-8"?>
<!-- The issue distribution chart (ReportExtractor.GetIssueDistributionData): the issues by rule report XML (004
     AppByError.GetErrSummary: group, rule with rag or cst_rule_rag, app with sid) as the serialised List<GroupRags> it
     reads: for each rule group, how many applications have a red issue in it, how many an amber but no red one, how many
     neither, of the applications selected (tPortfolio). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="yes"/>

  <xsl:template match="/">
    <xsl:if test="/report/group">
      <ArrayOfGroupRags xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">
        <xsl:apply-templates select="/report/group"/>
      </ArrayOfGroupRags>
    </xsl:if>
  </xsl:template>

  <xsl:template match="group">
    <xsl:variable name="red_rules" select="rule[@cst_rule_rag = 10 or (not(@cst_rule_rag) and @rag = 10)]"/>
    <xsl:variable name="amber_rules" select="rule[@cst_rule_rag = 5 or (not(@cst_rule_rag) and @rag = 5)]"/>
    <xsl:variable name="red" select="count($red_rules/app[not(@sid = ../preceding-sibling::rule[@cst_rule_rag = 10 or (not(@cst_rule_rag) and @rag = 10)]/app/@sid)])"/>
    <xsl:variable name="amber" select="count($amber_rules/app[not(@sid = $red_rules/app/@sid)][not(@sid = ../preceding-sibling::rule[@cst_rule_rag = 5 or (not(@cst_rule_rag) and @rag = 5)]/app/@sid)])"/>
    <xsl:variable name="portfolio" select="/report/@selected-analysed-apps-count"/>
    <GroupRags>
      <GroupId><xsl:value-of select="@id"/></GroupId>
      <Rags>
        <Hidden><xsl:value-of select="sum(rule/hidden/@count)"/></Hidden>
        <Green><xsl:value-of select="$portfolio - $red - $amber"/></Green>
        <Amber><xsl:value-of select="$amber"/></Amber>
        <Red><xsl:value-of select="$red"/></Red>
        <Undefined>0</Undefined>
      </Rags>
      <GroupDescription><xsl:value-of select="@desc"/></GroupDescription>
      <GroupName><xsl:value-of select="@name"/></GroupName>
      <tPortfolio><xsl:value-of select="$portfolio"/></tPortfolio>
    </GroupRags>
  </xsl:template>
</xsl:stylesheet>
