<?xml version="1.0" encoding="utf-8"?>
<!-- Database.CreateActionPresets: a rule module's XML (RuleModuleXML) as the SQL of its rules' system suggestions, after
     the module is synchronised: each rule suggests the sub-action its RAG calls for (Red: fix the package, Amber: test the
     application, Green: no action). post_rule_action_presets.sql then chooses it for rules without a choice. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" />

  <xsl:template match="/">
    <xsl:for-each select="RuleModuleXML/entity[@type='module']">
      <xsl:text>INSERT INTO [dbo].[act_suggestion] ([sub_action_id], [rule_module_id], [rule_group_id], [rule_id], [is_system]) </xsl:text>
      <xsl:text>SELECT sa.[sub_action_id], m.[rule_module_id], g.[rule_group_id], r.[rule_id], 1 FROM [dbo].[asm_rule_module] m </xsl:text>
      <xsl:text>INNER JOIN [dbo].[asm_rule_group] g ON g.[rule_module_id] = m.[rule_module_id] </xsl:text>
      <xsl:text>INNER JOIN [dbo].[asm_rule] r ON r.[rule_group_id] = g.[rule_group_id] </xsl:text>
      <xsl:text>INNER JOIN [dbo].[act_sub_action] sa ON sa.[identifier] = CASE r.[rag] WHEN 10 THEN N'FIX_PACKAGE' WHEN 5 THEN N'TEST_FUNCTIONAL' ELSE N'NO_ACTION' END </xsl:text>
      <xsl:text>WHERE m.[identifier] = N'</xsl:text><xsl:value-of select="@id" /><xsl:text>'&#13;&#10;GO&#13;&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
