  <!-- The module's icon beside a report's title (004 RuleModuleManager.GetInsertReportIconSnippet, put in for
       INSERT_REPORT_ICON_SNIPPET): the image the web site serves for the module. -->
  <xsl:template name="report_icon">
    <img class="report-icon" src="[%BASE_URL%]images/{translate(/report/@rule_module, 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz')}.png" alt="{/report/@name}"/>
  </xsl:template>
