<?xml version="1.0" encoding="utf-8"?>
<!-- Search and browse, the files found (044 ReportExtractor.RetrieveSearch, Explorer.GetSearchForXml): from
     <browse>[<application/>]<search><user><token/></user><table>[<name/>]
     (<nomatch><search/></nomatch> | <match><count/><file/><aprov/><osprov/><require/></match>...)</table></search></browse>
     each file name that matched with the first application that installs it (aprov: product, man, version), the first
     operating system snapshot that holds it (osprov: product, major, minor, path, version) and the first application
     whose files import it (require). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="page" select="'[%BASE_URL%]SearchBrowseReport.aspx'"/>
  <xsl:variable name="token" select="/browse/search/user/token"/>
  <xsl:template match="/browse">
    <html>
      <head>
        <title>Search and browse - files</title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <p><a href="{$page}?FRMKEY_TOKEN={$token}&amp;FRMKEY_RESOLUTION=search_browse">Search and browse</a></p>
        <form method="get" action="{$page}">
          <input type="hidden" name="FRMKEY_TOKEN" value="{$token}"/>
          <input type="hidden" name="FRMKEY_RESOLUTION" value="search_browse"/>
          <label for="FRMKEY_SEARCH_FOR">Search the applications for files named </label>
          <input type="text" id="FRMKEY_SEARCH_FOR" name="FRMKEY_SEARCH_FOR"/>
          <input type="submit" value="Search"/>
          <span class="hint"> (% matches any text)</span>
        </form>
        <h1>
          Files found
          <xsl:if test="string(application)"> - <xsl:value-of select="application"/></xsl:if>
          <xsl:if test="string(search/table/name)"> - <xsl:value-of select="search/table/name"/></xsl:if>
        </h1>
        <xsl:choose>
          <xsl:when test="search/table/nomatch">
            <p><xsl:value-of select="search/table/nomatch/search"/></p>
          </xsl:when>
          <xsl:otherwise>
            <table class="report">
              <tr><th>#</th><th>File</th><th>Installed by</th><th>In the operating system</th><th>Needed by</th></tr>
              <xsl:for-each select="search/table/match">
                <tr>
                  <td><xsl:value-of select="count"/></td>
                  <td><xsl:value-of select="file"/></td>
                  <td>
                    <xsl:if test="aprov/product">
                      <xsl:value-of select="aprov/product"/>
                      <xsl:if test="string(aprov/man)">, <xsl:value-of select="aprov/man"/></xsl:if>
                      <xsl:if test="string(aprov/version)"> (<xsl:value-of select="aprov/version"/>)</xsl:if>
                    </xsl:if>
                  </td>
                  <td>
                    <xsl:if test="osprov/product">
                      <xsl:value-of select="osprov/product"/> <xsl:value-of select="concat(' ', osprov/major, '.', osprov/minor)"/>
                      <xsl:if test="string(osprov/path)">: <xsl:value-of select="osprov/path"/></xsl:if>
                      <xsl:if test="string(osprov/version)"> (<xsl:value-of select="osprov/version"/>)</xsl:if>
                    </xsl:if>
                  </td>
                  <td>
                    <xsl:if test="require/product">
                      <xsl:value-of select="require/product"/>
                      <xsl:if test="string(require/man)">, <xsl:value-of select="require/man"/></xsl:if>
                      <xsl:if test="string(require/version)"> (<xsl:value-of select="require/version"/>)</xsl:if>
                    </xsl:if>
                  </td>
                </tr>
              </xsl:for-each>
            </table>
          </xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
