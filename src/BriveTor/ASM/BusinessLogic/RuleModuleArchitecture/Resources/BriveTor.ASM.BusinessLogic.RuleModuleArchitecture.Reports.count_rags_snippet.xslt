  <!-- The applications of a summary by RAG (004 RuleModuleManager.GetCountRagsXsltSnippet, put in for
       COUNT_RAGS_SNIPPET_REPLACEABLE): rows are the report's row elements, each with its module_rag cell. -->
  <xsl:template name="count_rags">
    <xsl:param name="rows"/>
    <xsl:variable name="rags" select="$rows/cell[@col-ref = 'module_rag']"/>
    <table class="rag-counts">
      <tr><th>Red</th><th>Amber</th><th>Green</th><th>Not analysed</th></tr>
      <tr>
        <td><xsl:value-of select="count($rags[@cst_mod_rag = 10] | $rags[not(@cst_mod_rag)][@std_mod_rag = 10])"/></td>
        <td><xsl:value-of select="count($rags[@cst_mod_rag = 5] | $rags[not(@cst_mod_rag)][@std_mod_rag = 5])"/></td>
        <td><xsl:value-of select="count($rags[@cst_mod_rag = 0] | $rags[not(@cst_mod_rag)][@std_mod_rag = 0])"/></td>
        <td><xsl:value-of select="count($rags) - count($rags[@cst_mod_rag = 10 or @cst_mod_rag = 5 or @cst_mod_rag = 0] | $rags[not(@cst_mod_rag)][@std_mod_rag = 10 or @std_mod_rag = 5 or @std_mod_rag = 0])"/></td>
      </tr>
    </table>
  </xsl:template>
