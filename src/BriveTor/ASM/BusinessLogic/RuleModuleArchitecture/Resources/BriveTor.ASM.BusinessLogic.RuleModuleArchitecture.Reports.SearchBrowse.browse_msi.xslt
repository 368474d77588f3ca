<?xml version="1.0" encoding="utf-8"?>
<!-- Search and browse, an application's MSI tables (044 ReportExtractor.BrowseMSITables, Explorer.GetMSITablesXml): from
     <browse><user><token/></user><application><id/><name/></application><tables><table name="" real_name="" count=""/>...
     </tables></browse> the tables with how many rows the application has in each, those with rows a link to them
     (FRMKEY_ACTION=BrowseData, FRMKEY_TABLE the table). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]SearchBrowseReport.aspx?FRMKEY_TOKEN=', /browse/user/token, '&amp;FRMKEY_RESOLUTION=search_browse')"/>
  <xsl:template match="/browse">
    <html>
      <head>
        <title>Search and browse - <xsl:value-of select="application/name"/></title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <p><a href="{$link}">Search and browse</a></p>
        <h1><xsl:value-of select="application/name"/>: MSI tables</h1>
        <table class="report">
          <tr><th>Table</th><th>Rows</th></tr>
          <xsl:for-each select="tables/table">
            <xsl:sort select="@name"/>
            <tr>
              <td>
                <xsl:choose>
                  <xsl:when test="@count &gt; 0">
                    <a href="{$link}&amp;FRMKEY_ACTION=BrowseData&amp;FRMKEY_APP_ID={/browse/application/id}&amp;FRMKEY_TABLE={@real_name}"><xsl:value-of select="@name"/></a>
                  </xsl:when>
                  <xsl:otherwise><xsl:value-of select="@name"/></xsl:otherwise>
                </xsl:choose>
              </td>
              <td><xsl:value-of select="@count"/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
