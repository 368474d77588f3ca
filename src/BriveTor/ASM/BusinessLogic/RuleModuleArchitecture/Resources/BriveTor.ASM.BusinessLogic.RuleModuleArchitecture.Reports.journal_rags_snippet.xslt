  <!-- The report stylesheets' RAG texts (004 RuleModuleManager.GetJournalRagsXsltSnippet, put in for
       INSERT_RAG_SNIPPET_REPLACEABLE): a RAG as its colour, and a compatibility journal entry's value as its status. -->
  <xsl:template name="rag">
    <xsl:param name="rag"/>
    <xsl:choose>
      <xsl:when test="$rag = 10"><span class="rag red">Red</span></xsl:when>
      <xsl:when test="$rag = 5"><span class="rag amber">Amber</span></xsl:when>
      <xsl:when test="$rag = 0"><span class="rag green">Green</span></xsl:when>
      <xsl:when test="$rag = 99"><span class="rag none">Not analysed by this module</span></xsl:when>
      <xsl:otherwise><span class="rag none">Not analysed</span></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
  <xsl:template name="journal_rag">
    <xsl:param name="journal"/>
    <xsl:choose>
      <xsl:when test="$journal = 0">Compatible</xsl:when>
      <xsl:when test="$journal = 20">Minor issues (fixed)</xsl:when>
      <xsl:when test="$journal = 30">Unknown (upgrade)</xsl:when>
      <xsl:when test="$journal = 40">Incompatible</xsl:when>
      <xsl:otherwise>
        <xsl:call-template name="rag"><xsl:with-param name="rag" select="$journal"/></xsl:call-template>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
