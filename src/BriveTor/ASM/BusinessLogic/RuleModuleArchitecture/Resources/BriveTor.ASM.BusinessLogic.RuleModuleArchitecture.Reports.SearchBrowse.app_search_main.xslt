<?xml version="1.0" encoding="utf-8"?>
<!-- Search and browse, its first page (044 ReportExtractor.GetMainSearchBrowse, MSXML 6): from
     <browse><user><token/></user><application><id/><name/><manufacturer/><version/><source/></application>...</browse>
     a form that searches the applications' files by name (SearchBrowseReport.aspx, FRMKEY_SEARCH_FOR; % matches any
     text) and the applications, each a link to its MSI tables (FRMKEY_ACTION=BrowseTables). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="page" select="'[%BASE_URL%]SearchBrowseReport.aspx'"/>
  <xsl:variable name="link" select="concat($page, '?FRMKEY_TOKEN=', /browse/user/token, '&amp;FRMKEY_RESOLUTION=search_browse')"/>
  <xsl:template match="/browse">
    <html>
      <head>
        <title>Search and browse</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <h1>Search and browse</h1>
        <form method="get" action="{$page}">
          <input type="hidden" name="FRMKEY_TOKEN" value="{user/token}"/>
          <input type="hidden" name="FRMKEY_RESOLUTION" value="search_browse"/>
          <label for="FRMKEY_SEARCH_FOR">Search the applications for files named </label>
          <input type="text" id="FRMKEY_SEARCH_FOR" name="FRMKEY_SEARCH_FOR" value="%.dll"/>
          <input type="submit" value="Search"/>
          <span class="hint"> (% matches any text)</span>
        </form>
        <h2>Applications</h2>
        <xsl:choose>
          <xsl:when test="application">
            <table class="report">
              <tr><th>Application</th><th>Manufacturer</th><th>Version</th><th>Source</th></tr>
              <xsl:for-each select="application">
                <xsl:sort select="name"/>
                <tr>
                  <td><a href="{$link}&amp;FRMKEY_ACTION=BrowseTables&amp;FRMKEY_APP_ID={id}"><xsl:value-of select="name"/></a></td>
                  <td><xsl:value-of select="manufacturer"/></td>
                  <td><xsl:value-of select="version"/></td>
                  <td><xsl:value-of select="source"/></td>
                </tr>
              </xsl:for-each>
            </table>
          </xsl:when>
          <xsl:otherwise><p>No applications are loaded.</p></xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
