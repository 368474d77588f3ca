<?xml version="1.0" encoding="utf-8"?>
<!-- FileAnalysis.LoadSecurityData: an application's access control changes (the capture's SecurityDiffOutput file:
     Directory, File and RegKey elements, each with its Path, the PreSddl and PostSddl security descriptors, PreIsParent and
     Error) as the SQL that stores them, statements parted by /*GO*/: a session (acl_session) for the application (app-sid)
     named by description, the descriptors once each (acl_sddl), and a row an object (acl_directory, acl_file,
     acl_regkey). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:param name="app-sid"/>
  <xsl:param name="description"/>
  <xsl:variable name="session">(SELECT MAX([session_id]) FROM [dbo].[acl_session] WHERE [application_id] = <xsl:value-of select="number($app-sid)"/>)</xsl:variable>

  <xsl:template match="/SecurityDiffOutput">
    <xsl:text>INSERT INTO [dbo].[acl_session] ([application_id], [description], [start], [end]) VALUES (</xsl:text>
    <xsl:value-of select="number($app-sid)"/>
    <xsl:text>, N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="$description"/></xsl:call-template>
    <xsl:text>', GETUTCDATE(), GETUTCDATE())&#10;/*GO*/&#10;</xsl:text>
    <xsl:for-each select="*/@PreSddl | */@PostSddl">
      <xsl:text>IF NOT EXISTS (SELECT * FROM [dbo].[acl_sddl] WHERE [sddl] = N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="."/></xsl:call-template>
      <xsl:text>') INSERT INTO [dbo].[acl_sddl] ([sid_key], [sddl]) VALUES (NULL, N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="."/></xsl:call-template>
      <xsl:text>')&#10;/*GO*/&#10;</xsl:text>
    </xsl:for-each>
    <xsl:apply-templates select="Directory | File | RegKey"/>
  </xsl:template>

  <xsl:template match="Directory | File | RegKey">
    <xsl:text>INSERT INTO [dbo].[</xsl:text>
    <xsl:choose>
      <xsl:when test="local-name() = 'Directory'">acl_directory</xsl:when>
      <xsl:when test="local-name() = 'File'">acl_file</xsl:when>
      <xsl:otherwise>acl_regkey</xsl:otherwise>
    </xsl:choose>
    <xsl:text>] ([session_id], [path], [pre_sddl_id], [post_sddl_id], [pre_is_parent], [error]) VALUES (</xsl:text>
    <xsl:value-of select="$session"/>
    <xsl:text>, N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="@Path"/></xsl:call-template><xsl:text>', </xsl:text>
    <xsl:call-template name="sddl"><xsl:with-param name="sddl" select="@PreSddl"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="sddl"><xsl:with-param name="sddl" select="@PostSddl"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:value-of select="number(@PreIsParent = '1' or @PreIsParent = 'true')"/><xsl:text>, </xsl:text>
    <xsl:value-of select="number(@Error = '1' or @Error = 'true')"/>
    <xsl:text>)&#10;/*GO*/&#10;</xsl:text>
  </xsl:template>

  <xsl:template name="sddl">
    <xsl:param name="sddl"/>
    <xsl:choose>
      <xsl:when test="$sddl">(SELECT MIN([sddl_id]) FROM [dbo].[acl_sddl] WHERE [sddl] = N'<xsl:call-template name="quote"><xsl:with-param name="text" select="$sddl"/></xsl:call-template>')</xsl:when>
      <xsl:otherwise>NULL</xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="quote">
    <xsl:param name="text"/>
    <xsl:choose>
      <xsl:when test="contains($text, &quot;'&quot;)">
        <xsl:value-of select="substring-before($text, &quot;'&quot;)"/><xsl:text>''</xsl:text>
        <xsl:call-template name="quote"><xsl:with-param name="text" select="substring-after($text, &quot;'&quot;)"/></xsl:call-template>
      </xsl:when>
      <xsl:otherwise><xsl:value-of select="$text"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
