<?xml version="1.0" encoding="utf-8"?>
<!-- The issue distribution of a module's quick start report (004 Report.GetQuickStart: report, its groups, their rules
     with their RAG (cst_rule_rag where customised, else rag: 10 red, 5 amber) and the applications each rule found) as
     the List<GroupRags> that ReportExtractor.GetIssueDistributionData reads: for each group, the applications with a red
     issue in it, those with amber issues only and the rest of the selected applications (green), out of tPortfolio. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="yes"/>

  <!-- an application found by a rule of a group with a RAG: group|rag|application -->
  <xsl:key name="group-rag-app" match="/report/group/rule/app" use="concat(../../@id, '|', ../@cst_rule_rag, ../@rag[not(../@cst_rule_rag)], '|', @id)"/>

  <xsl:template match="/report">
    <xsl:variable name="portfolio" select="@selected-analysed-apps-count"/>
    <ArrayOfGroupRags>
      <xsl:for-each select="group">
        <xsl:variable name="group" select="@id"/>
        <!-- each application once a group and RAG -->
        <xsl:variable name="apps" select="rule/app[generate-id() = generate-id(key('group-rag-app', concat($group, '|', ../@cst_rule_rag, ../@rag[not(../@cst_rule_rag)], '|', @id))[1])]"/>
        <xsl:variable name="red" select="count($apps[concat(../@cst_rule_rag, ../@rag[not(../@cst_rule_rag)]) = '10'])"/>
        <xsl:variable name="amber" select="count($apps[concat(../@cst_rule_rag, ../@rag[not(../@cst_rule_rag)]) = '5' and not(key('group-rag-app', concat($group, '|10|', @id)))])"/>
        <GroupRags>
          <GroupId><xsl:value-of select="$group"/></GroupId>
          <Rags>
            <Green><xsl:value-of select="$portfolio - $red - $amber"/></Green>
            <Amber><xsl:value-of select="$amber"/></Amber>
            <Red><xsl:value-of select="$red"/></Red>
          </Rags>
          <GroupDescription><xsl:value-of select="@desc"/></GroupDescription>
          <GroupName><xsl:value-of select="@name"/></GroupName>
          <tPortfolio><xsl:value-of select="$portfolio"/></tPortfolio>
        </GroupRags>
      </xsl:for-each>
    </ArrayOfGroupRags>
  </xsl:template>
</xsl:stylesheet>
