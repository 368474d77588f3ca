  <!-- A report's heading (004 RuleModuleManager.GetReportTitleSnippet, put in for REPORT_TITLE_SNIPPET): the module's
       icon and name, its product group, the report's subject and when the report was made. -->
  <xsl:template name="report_title">
    <xsl:param name="subject"/>
    <div class="report-title">
      <xsl:call-template name="report_icon"/>
      <h1><xsl:value-of select="/report/@name"/><xsl:if test="/report/@module_name and /report/@module_name != /report/@name"> - <xsl:value-of select="/report/@module_name"/></xsl:if></h1>
      <p class="module-group"><xsl:value-of select="/report/@module-group"/></p>
      <h2><xsl:value-of select="$subject"/></h2>
      <p class="generated">Generated <xsl:value-of select="/report/@time"/> for <xsl:value-of select="/report/@user"/></p>
    </div>
  </xsl:template>
