<?xml version="1.0" encoding="utf-8"?>
<!-- Search and browse, the rows of one of an application's MSI tables (044 ReportExtractor.BrowseTableData, MSXML 6;
     Explorer.GetTableDataXml): from <browse><user><token/></user><application><id/><name/></application><table><name/>
     <column/>...<row><coldata/>...</row>...</table></browse> a table of its columns and rows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:variable name="link" select="concat('[%BASE_URL%]SearchBrowseReport.aspx?FRMKEY_TOKEN=', /browse/user/token, '&amp;FRMKEY_RESOLUTION=search_browse')"/>
  <xsl:template match="/browse">
    <html>
      <head>
        <title>Search and browse - <xsl:value-of select="application/name"/> - <xsl:value-of select="table/name"/></title>
        <link rel="stylesheet" type="text/css" href="[%BASE_URL%]reports.css"/>
      </head>
      <body>
        <p>
          <a href="{$link}">Search and browse</a> &gt;
          <a href="{$link}&amp;FRMKEY_ACTION=BrowseTables&amp;FRMKEY_APP_ID={application/id}"><xsl:value-of select="application/name"/></a>
        </p>
        <h1><xsl:value-of select="application/name"/>: <xsl:value-of select="table/name"/></h1>
        <xsl:choose>
          <xsl:when test="table/row">
            <table class="report">
              <tr><xsl:for-each select="table/column"><th><xsl:value-of select="."/></th></xsl:for-each></tr>
              <xsl:for-each select="table/row">
                <tr><xsl:for-each select="coldata"><td><xsl:value-of select="."/></td></xsl:for-each></tr>
              </xsl:for-each>
            </table>
          </xsl:when>
          <xsl:otherwise><p>The application has no rows in this table.</p></xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
