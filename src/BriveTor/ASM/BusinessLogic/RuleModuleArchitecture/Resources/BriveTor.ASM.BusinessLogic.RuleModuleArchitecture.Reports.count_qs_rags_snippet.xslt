  <!-- The quick start's applications by RAG (004 RuleModuleManager.GetCountQSRagsXsltSnippet, put in for
       COUNT_QS_RAGS_SNIPPET_REPLACEABLE): apps are the selected_application elements. -->
  <xsl:template name="count_qs_rags">
    <xsl:param name="apps"/>
    <table class="rag-counts">
      <tr><th>Red</th><th>Amber</th><th>Green</th><th>Not analysed</th></tr>
      <tr>
        <td><xsl:value-of select="count($apps[@cst_mod_rag = 10] | $apps[not(@cst_mod_rag)][@std_mod_rag = 10])"/></td>
        <td><xsl:value-of select="count($apps[@cst_mod_rag = 5] | $apps[not(@cst_mod_rag)][@std_mod_rag = 5])"/></td>
        <td><xsl:value-of select="count($apps[@cst_mod_rag = 0] | $apps[not(@cst_mod_rag)][@std_mod_rag = 0])"/></td>
        <td><xsl:value-of select="count($apps) - count($apps[@cst_mod_rag = 10 or @cst_mod_rag = 5 or @cst_mod_rag = 0] | $apps[not(@cst_mod_rag)][@std_mod_rag = 10 or @std_mod_rag = 5 or @std_mod_rag = 0])"/></td>
      </tr>
    </table>
  </xsl:template>
