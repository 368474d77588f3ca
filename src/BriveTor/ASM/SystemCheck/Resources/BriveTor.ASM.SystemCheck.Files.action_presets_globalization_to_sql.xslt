<?xml version="1.0" encoding="utf-8"?>
<!-- Database.CreateActionPresets: the names and descriptions of the actions in one language (action_presets_<culture>.xml,
     its locale the rd:lanroNia element's rd:lcid) as the SQL that writes them into the act_*_globalization tables,
     statements apart by GO lines: each row of the locale is updated by the identifier of what it names, or inserted where
     there is none. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:rd="http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd">
  <xsl:output method="text" />
  <xsl:variable name="lcid" select="/rd:BriveTor/rd:lanroNia/@rd:lcid" />

  <xsl:template match="/">
    <xsl:for-each select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action-complexity">
      <xsl:call-template name="globalization"><xsl:with-param name="table">act_action_complexity</xsl:with-param></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action">
      <xsl:call-template name="globalization"><xsl:with-param name="table">act_action</xsl:with-param></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action/rd:sub-action">
      <xsl:call-template name="globalization"><xsl:with-param name="table">act_sub_action</xsl:with-param></xsl:call-template>
    </xsl:for-each>
  </xsl:template>

  <!-- the row of table_globalization (its key table_id) for the current element's rd:id -->
  <xsl:template name="globalization">
    <xsl:param name="table" />
    <xsl:variable name="key" select="concat(substring-after($table, 'act_'), '_id')" />
    <xsl:text>UPDATE g SET g.[name] = N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', g.[description] = N'</xsl:text><xsl:value-of select="@rd:description" />
    <xsl:text>', g.[identifier] = t.[identifier] FROM [dbo].[</xsl:text><xsl:value-of select="$table" />
    <xsl:text>_globalization] g INNER JOIN [dbo].[</xsl:text><xsl:value-of select="$table" /><xsl:text>] t ON t.[</xsl:text>
    <xsl:value-of select="$key" /><xsl:text>] = g.[</xsl:text><xsl:value-of select="$key" />
    <xsl:text>] WHERE t.[identifier] = N'</xsl:text><xsl:value-of select="@rd:id" /><xsl:text>' AND g.[locale] = </xsl:text>
    <xsl:value-of select="$lcid" /><xsl:text>&#13;&#10;</xsl:text>
    <xsl:text>IF @@ROWCOUNT = 0 INSERT INTO [dbo].[</xsl:text><xsl:value-of select="$table" /><xsl:text>_globalization] ([</xsl:text>
    <xsl:value-of select="$key" /><xsl:text>], [locale], [name], [description], [identifier]) SELECT [</xsl:text><xsl:value-of select="$key" />
    <xsl:text>], </xsl:text><xsl:value-of select="$lcid" /><xsl:text>, N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', N'</xsl:text><xsl:value-of select="@rd:description" /><xsl:text>', [identifier] FROM [dbo].[</xsl:text>
    <xsl:value-of select="$table" /><xsl:text>] WHERE [identifier] = N'</xsl:text><xsl:value-of select="@rd:id" />
    <xsl:text>'&#13;&#10;GO&#13;&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
