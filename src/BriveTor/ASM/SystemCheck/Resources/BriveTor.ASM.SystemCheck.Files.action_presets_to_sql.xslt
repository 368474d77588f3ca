<?xml version="1.0" encoding="utf-8"?>
<!-- Database.CreateActionPresets: the action definitions of action_presets.xml (the rule module descriptor's form) as the
     SQL that writes them, statements apart by GO lines: each complexity, action and sub-action is updated by its
     identifier, or inserted where there is none. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:rd="http://schemas.example/XMLschemas/lanronia/rulemodule_descriptor_1.0.xsd">
  <xsl:output method="text" />

  <xsl:template match="/">
    <xsl:apply-templates select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action-complexity" />
    <xsl:apply-templates select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action" />
    <xsl:apply-templates select="rd:BriveTor/rd:lanroNia/rd:action-definitions/rd:action/rd:sub-action" />
  </xsl:template>

  <xsl:template match="rd:action-complexity">
    <xsl:text>UPDATE [dbo].[act_action_complexity] SET [name] = N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', [description] = N'</xsl:text><xsl:value-of select="@rd:description" />
    <xsl:text>' WHERE [identifier] = N'</xsl:text><xsl:value-of select="@rd:id" /><xsl:text>'&#13;&#10;</xsl:text>
    <xsl:text>IF @@ROWCOUNT = 0 INSERT INTO [dbo].[act_action_complexity] ([identifier], [name], [description]) VALUES (N'</xsl:text>
    <xsl:value-of select="@rd:id" /><xsl:text>', N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', N'</xsl:text><xsl:value-of select="@rd:description" /><xsl:text>')&#13;&#10;GO&#13;&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="rd:action">
    <xsl:text>UPDATE [dbo].[act_action] SET [name] = N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', [description] = N'</xsl:text><xsl:value-of select="@rd:description" />
    <xsl:text>', [action_complexity_id] = (SELECT [action_complexity_id] FROM [dbo].[act_action_complexity] WHERE [identifier] = N'</xsl:text>
    <xsl:value-of select="@rd:action-complexity-id-ref" /><xsl:text>'), [rag] = </xsl:text><xsl:value-of select="@rd:rag" />
    <xsl:text>, [is_system] = </xsl:text><xsl:value-of select="@rd:is-system" />
    <xsl:text> WHERE [identifier] = N'</xsl:text><xsl:value-of select="@rd:id" /><xsl:text>'&#13;&#10;</xsl:text>
    <xsl:text>IF @@ROWCOUNT = 0 INSERT INTO [dbo].[act_action] ([identifier], [name], [description], [action_complexity_id], [rag], [is_system]) SELECT N'</xsl:text>
    <xsl:value-of select="@rd:id" /><xsl:text>', N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', N'</xsl:text><xsl:value-of select="@rd:description" />
    <xsl:text>', [action_complexity_id], </xsl:text><xsl:value-of select="@rd:rag" /><xsl:text>, </xsl:text><xsl:value-of select="@rd:is-system" />
    <xsl:text> FROM [dbo].[act_action_complexity] WHERE [identifier] = N'</xsl:text><xsl:value-of select="@rd:action-complexity-id-ref" />
    <xsl:text>'&#13;&#10;GO&#13;&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="rd:sub-action">
    <xsl:text>UPDATE [dbo].[act_sub_action] SET [name] = N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', [description] = N'</xsl:text><xsl:value-of select="@rd:description" />
    <xsl:text>', [action_id] = (SELECT [action_id] FROM [dbo].[act_action] WHERE [identifier] = N'</xsl:text><xsl:value-of select="../@rd:id" />
    <xsl:text>'), [cost] = </xsl:text><xsl:value-of select="@rd:cost" /><xsl:text>, [is_system] = </xsl:text><xsl:value-of select="@rd:is-system" />
    <xsl:text> WHERE [identifier] = N'</xsl:text><xsl:value-of select="@rd:id" /><xsl:text>'&#13;&#10;</xsl:text>
    <xsl:text>IF @@ROWCOUNT = 0 INSERT INTO [dbo].[act_sub_action] ([identifier], [name], [description], [action_id], [cost], [is_system]) SELECT N'</xsl:text>
    <xsl:value-of select="@rd:id" /><xsl:text>', N'</xsl:text><xsl:value-of select="@rd:name" />
    <xsl:text>', N'</xsl:text><xsl:value-of select="@rd:description" /><xsl:text>', [action_id], </xsl:text><xsl:value-of select="@rd:cost" />
    <xsl:text>, </xsl:text><xsl:value-of select="@rd:is-system" /><xsl:text> FROM [dbo].[act_action] WHERE [identifier] = N'</xsl:text>
    <xsl:value-of select="../@rd:id" /><xsl:text>'&#13;&#10;GO&#13;&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
