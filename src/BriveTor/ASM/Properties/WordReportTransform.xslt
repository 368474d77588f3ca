<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the serialised WordReport (AppComplexity's effort calculator export) into a WordprocessingML document. -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:w="http://schemas.microsoft.com/office/word/2003/wordml"
    xmlns:v="urn:schemas-microsoft-com:vml">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>

  <xsl:template match="/WordReport">
    <xsl:processing-instruction name="mso-application">progid="Word.Document"</xsl:processing-instruction>
    <w:wordDocument>
      <w:styles>
        <w:style w:type="paragraph" w:styleId="BriveTorTitle"><w:name w:val="BriveTor Title"/><w:rPr><w:b/><w:sz w:val="40"/></w:rPr></w:style>
        <w:style w:type="paragraph" w:styleId="BriveTorHeading"><w:name w:val="BriveTor Heading"/><w:pPr><w:spacing w:before="240"/></w:pPr><w:rPr><w:b/><w:sz w:val="28"/></w:rPr></w:style>
        <w:style w:type="paragraph" w:styleId="BriveTorPageText"><w:name w:val="BriveTor Page Text"/><w:rPr><w:sz w:val="20"/></w:rPr></w:style>
      </w:styles>
      <w:body>
        <xsl:if test="UseDefaultCover = 'false'">
          <xsl:call-template name="image"><xsl:with-param name="data" select="ReportCoverImage"/><xsl:with-param name="name" select="'cover'"/></xsl:call-template>
        </xsl:if>
        <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorTitle'"/><xsl:with-param name="text" select="'Effort Calculator Report'"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Client: ', tagClient)"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Date: ', tagDate)"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Module: ', ModuleName)"/></xsl:call-template>

        <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="'Summary'"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Without automation the ', tagNumApplicationsInScope, ' applications in scope take ', tagTimeToCompleteMonths, ' months with a team of ', tagProjectTeamNumPeople, ' people, at ', tagCurrentCostPerApp, ' per application.')"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('With automation they take ', tagNewTimeToCompleteMonths, ' months, ', tagProjectReductionTime, ' months less, at ', tagReductionCostPerApp, ' and ', tagReductionTimePerApp, ' days per application.')"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="tagProjectSavingCost"/></xsl:call-template>
        <xsl:call-template name="image"><xsl:with-param name="data" select="charttagLanroniaAutomationChart"/><xsl:with-param name="name" select="'automation'"/></xsl:call-template>

        <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="'Application complexity'"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('File count thresholds: ', tagProductFileThreshold, '. Registry count thresholds: ', tagProductRegistryThreshold, '.')"/></xsl:call-template>
        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Simple: ', tagAppComplexSimple, ' (', tagAppComplexSimplePercent, '), Normal: ', tagAppComplexNormal, ' (', tagAppComplexNormalPercent, '), Complex: ', tagAppComplexComplex, ' (', tagAppComplexComplexPercent, '), Total: ', tagAppComplexTotal)"/></xsl:call-template>
        <xsl:call-template name="image"><xsl:with-param name="data" select="tagAppComplexChart"/><xsl:with-param name="name" select="'complexity'"/></xsl:call-template>

        <xsl:apply-templates select="ReportRuleModules/ReportRuleModule"/>

        <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Version ', tagProductVersion, ', ', tagProductNumApps, ' applications, group ', tagProductGroupName)"/></xsl:call-template>
      </w:body>
    </w:wordDocument>
  </xsl:template>

  <xsl:template match="ReportRuleModule">
    <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="ModuleName"/></xsl:call-template>
    <xsl:call-template name="para"><xsl:with-param name="text" select="concat('Before remediation: red ', tagBeforeRemedyRedNumApps, ' (', tagBeforeRemedyRedPercent, '), amber ', tagBeforeRemedyAmberNumApps, ' (', tagBeforeRemedyAmberPercent, '), green ', tagBeforeRemedyGreenNumApps, ' (', tagBeforeRemedyGreenPercent, '), undefined ', tagBeforeRemedyUndefinedNumApps, ' (', tagBeforeRemedyUndefinedPercent, '), total ', tagBeforeRemedyTotalApps)"/></xsl:call-template>
    <xsl:call-template name="image"><xsl:with-param name="data" select="tagBeforeRemedyChart"/><xsl:with-param name="name" select="concat('before', position())"/></xsl:call-template>
    <xsl:call-template name="para"><xsl:with-param name="text" select="concat('After remediation: red ', tagAfterRemedyRedNumApps, ' (', tagAfterRemedyRedPercent, '), amber ', tagAfterRemedyAmberNumApps, ' (', tagAfterRemedyAmberPercent, '), green ', tagAfterRemedyGreenNumApps, ' (', tagAfterRemedyGreenPercent, '), total ', tagAfterRemedyTotalApps)"/></xsl:call-template>
    <xsl:call-template name="image"><xsl:with-param name="data" select="tagAfterRemedyChart"/><xsl:with-param name="name" select="concat('after', position())"/></xsl:call-template>
    <xsl:call-template name="image"><xsl:with-param name="data" select="charttagIssueDistribution"/><xsl:with-param name="name" select="concat('issues', position())"/></xsl:call-template>

    <xsl:if test="ActionEffortData/Items/ActionEffortItem">
      <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="'Actions'"/></xsl:call-template>
      <w:tbl>
        <w:tblPr><w:tblBorders><w:top w:val="single" w:sz="4"/><w:left w:val="single" w:sz="4"/><w:bottom w:val="single" w:sz="4"/><w:right w:val="single" w:sz="4"/><w:insideH w:val="single" w:sz="4"/><w:insideV w:val="single" w:sz="4"/></w:tblBorders></w:tblPr>
        <xsl:for-each select="ActionEffortData/Items/ActionEffortItem">
          <w:tr>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="Action"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="ActionDescription"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="Effort"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="NumApps"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="concat(AppsPercent, '%')"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="text" select="RAG"/></xsl:call-template>
          </w:tr>
        </xsl:for-each>
      </w:tbl>
    </xsl:if>

    <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="'Effort calculation'"/></xsl:call-template>
    <w:tbl>
      <w:tblPr><w:tblBorders><w:top w:val="single" w:sz="4"/><w:left w:val="single" w:sz="4"/><w:bottom w:val="single" w:sz="4"/><w:right w:val="single" w:sz="4"/><w:insideH w:val="single" w:sz="4"/><w:insideV w:val="single" w:sz="4"/></w:tblBorders></w:tblPr>
      <xsl:for-each select="*[not(*) and string(.) != '' and not(starts-with(local-name(), 'tag')) and not(starts-with(local-name(), 'chart')) and local-name() != 'ModuleName']">
        <w:tr>
          <xsl:call-template name="cell"><xsl:with-param name="text" select="local-name()"/></xsl:call-template>
          <xsl:call-template name="cell"><xsl:with-param name="text" select="."/></xsl:call-template>
        </w:tr>
      </xsl:for-each>
    </w:tbl>

    <xsl:if test="CompatibilityChecks/ReportRuleGroup">
      <xsl:call-template name="para"><xsl:with-param name="style" select="'BriveTorHeading'"/><xsl:with-param name="text" select="'Compatibility checks'"/></xsl:call-template>
      <xsl:for-each select="CompatibilityChecks/ReportRuleGroup">
        <w:p><w:pPr><w:pStyle w:val="BriveTorPageText"/></w:pPr><w:r><w:rPr><w:b/></w:rPr><w:t><xsl:value-of select="GroupName"/></w:t></w:r></w:p>
        <xsl:call-template name="para"><xsl:with-param name="text" select="GroupDescription"/></xsl:call-template>
      </xsl:for-each>
    </xsl:if>
  </xsl:template>

  <xsl:template name="para">
    <xsl:param name="text"/>
    <xsl:param name="style" select="'BriveTorPageText'"/>
    <w:p><w:pPr><w:pStyle w:val="{$style}"/></w:pPr><w:r><w:t><xsl:value-of select="$text"/></w:t></w:r></w:p>
  </xsl:template>

  <xsl:template name="cell">
    <xsl:param name="text"/>
    <w:tc><w:tcPr><w:tcW w:w="0" w:type="auto"/></w:tcPr><w:p><w:pPr><w:pStyle w:val="BriveTorPageText"/></w:pPr><w:r><w:t><xsl:value-of select="$text"/></w:t></w:r></w:p></w:tc>
  </xsl:template>

  <xsl:template name="image">
    <xsl:param name="data"/>
    <xsl:param name="name"/>
    <xsl:if test="string-length($data) &gt; 10">
      <w:p>
        <w:r>
          <w:pict>
            <w:binData w:name="{concat('wordml://', $name, '.png')}"><xsl:value-of select="$data"/></w:binData>
            <v:shape style="width:375pt;height:250pt"><v:imagedata src="{concat('wordml://', $name, '.png')}"/></v:shape>
          </w:pict>
        </w:r>
      </w:p>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
