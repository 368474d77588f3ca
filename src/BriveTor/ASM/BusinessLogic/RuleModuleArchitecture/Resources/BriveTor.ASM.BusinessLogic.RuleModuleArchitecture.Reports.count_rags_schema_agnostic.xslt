  <!-- RAG values counted whatever element holds them (004 RuleModuleManager.GetCountAgnosticRagsXsltSnippet, put in for
       COUNT_RAGS_SCHEMA_AGNOSTIC_REPLACEABLE): rags are the nodes (attributes or elements) whose values are RAGs. -->
  <xsl:template name="count_rags_agnostic">
    <xsl:param name="rags"/>
    <table class="rag-counts">
      <tr><th>Red</th><th>Amber</th><th>Green</th><th>Not analysed</th></tr>
      <tr>
        <td><xsl:value-of select="count($rags[. = 10])"/></td>
        <td><xsl:value-of select="count($rags[. = 5])"/></td>
        <td><xsl:value-of select="count($rags[. = 0])"/></td>
        <td><xsl:value-of select="count($rags[not(. = 10 or . = 5 or . = 0)])"/></td>
      </tr>
    </table>
  </xsl:template>
