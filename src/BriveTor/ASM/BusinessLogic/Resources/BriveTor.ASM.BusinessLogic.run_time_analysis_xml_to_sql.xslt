<?xml version="1.0" encoding="utf-8"?>
<!-- FileAnalysis.LoadRunTimeAnalysis: an application's run time analysis (the capture's runtime_analysis_*.xml: a
     RunTimeAnalysis element with its Description and Interval, holding a Counter element a performance counter with its
     Object, Name, Instance, Type and IsFloat, holding its Sample elements, each with At and Value) as the SQL that stores
     it, statements parted by /*GO*/: a performance session (perf_session) for the application (app-sid), the objects,
     counters, instances and types once each, and an item a counter (perf_item: its first and last times, the number of
     samples and the last value) with its samples (perf_sample). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8"/>
  <xsl:param name="app-sid"/>
  <xsl:variable name="session">(SELECT MAX([session_id]) FROM [dbo].[perf_session] WHERE [sticky_application_id] = <xsl:value-of select="number($app-sid)"/>)</xsl:variable>

  <xsl:template match="/RunTimeAnalysis">
    <xsl:text>INSERT INTO [dbo].[perf_session] ([sticky_application_id], [first_time], [last_time], [interval], [description]) VALUES (</xsl:text>
    <xsl:value-of select="number($app-sid)"/><xsl:text>, </xsl:text>
    <xsl:call-template name="time"><xsl:with-param name="at" select="(Counter/Sample/@At)[1]"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="time"><xsl:with-param name="at" select="(Counter/Sample/@At)[last()]"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:value-of select="number(concat('0', @Interval))"/>
    <xsl:text>, N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="@Description"/></xsl:call-template>
    <xsl:text>')&#10;/*GO*/&#10;</xsl:text>
    <xsl:apply-templates select="Counter"/>
  </xsl:template>

  <xsl:template match="Counter">
    <xsl:call-template name="ensure"><xsl:with-param name="table">perf_object</xsl:with-param><xsl:with-param name="value" select="@Object"/></xsl:call-template>
    <xsl:call-template name="ensure"><xsl:with-param name="table">perf_counter</xsl:with-param><xsl:with-param name="value" select="@Name"/></xsl:call-template>
    <xsl:call-template name="ensure"><xsl:with-param name="table">perf_instance</xsl:with-param><xsl:with-param name="value" select="@Instance"/></xsl:call-template>
    <xsl:call-template name="ensure"><xsl:with-param name="table">perf_type</xsl:with-param><xsl:with-param name="value" select="@Type"/></xsl:call-template>
    <xsl:variable name="is_float" select="number(@IsFloat = '1' or @IsFloat = 'true')"/>
    <xsl:text>INSERT INTO [dbo].[perf_item] ([session_id], [object_id], [counter_id], [instance_id], [first_time], [last_time], [samples], [type_id], [is_float], [int_value], [float_value]) VALUES (</xsl:text>
    <xsl:value-of select="$session"/><xsl:text>, </xsl:text>
    <xsl:call-template name="id"><xsl:with-param name="table">perf_object</xsl:with-param><xsl:with-param name="key">object_id</xsl:with-param><xsl:with-param name="value" select="@Object"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="id"><xsl:with-param name="table">perf_counter</xsl:with-param><xsl:with-param name="key">counter_id</xsl:with-param><xsl:with-param name="value" select="@Name"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="id"><xsl:with-param name="table">perf_instance</xsl:with-param><xsl:with-param name="key">instance_id</xsl:with-param><xsl:with-param name="value" select="@Instance"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="time"><xsl:with-param name="at" select="Sample[1]/@At"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="time"><xsl:with-param name="at" select="Sample[last()]/@At"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:value-of select="count(Sample)"/><xsl:text>, </xsl:text>
    <xsl:call-template name="id"><xsl:with-param name="table">perf_type</xsl:with-param><xsl:with-param name="key">type_id</xsl:with-param><xsl:with-param name="value" select="@Type"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:value-of select="$is_float"/><xsl:text>, </xsl:text>
    <xsl:call-template name="value"><xsl:with-param name="value" select="Sample[last()]/@Value"/><xsl:with-param name="wanted" select="0"/><xsl:with-param name="is_float" select="$is_float"/></xsl:call-template><xsl:text>, </xsl:text>
    <xsl:call-template name="value"><xsl:with-param name="value" select="Sample[last()]/@Value"/><xsl:with-param name="wanted" select="1"/><xsl:with-param name="is_float" select="$is_float"/></xsl:call-template>
    <xsl:text>)&#10;/*GO*/&#10;</xsl:text>
    <xsl:variable name="item">(SELECT MAX([item_id]) FROM [dbo].[perf_item] WHERE [session_id] = <xsl:value-of select="$session"/>)</xsl:variable>
    <xsl:for-each select="Sample">
      <xsl:text>INSERT INTO [dbo].[perf_sample] ([item_id], [at], [is_float], [int_value], [float_value]) VALUES (</xsl:text>
      <xsl:value-of select="$item"/><xsl:text>, </xsl:text>
      <xsl:call-template name="time"><xsl:with-param name="at" select="@At"/></xsl:call-template><xsl:text>, </xsl:text>
      <xsl:value-of select="$is_float"/><xsl:text>, </xsl:text>
      <xsl:call-template name="value"><xsl:with-param name="value" select="@Value"/><xsl:with-param name="wanted" select="0"/><xsl:with-param name="is_float" select="$is_float"/></xsl:call-template><xsl:text>, </xsl:text>
      <xsl:call-template name="value"><xsl:with-param name="value" select="@Value"/><xsl:with-param name="wanted" select="1"/><xsl:with-param name="is_float" select="$is_float"/></xsl:call-template>
      <xsl:text>)&#10;/*GO*/&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>

  <!-- a sample's value, rounded, for the integer column (wanted 0) or the float column (wanted 1) as the counter is -->
  <xsl:template name="value">
    <xsl:param name="value"/>
    <xsl:param name="wanted"/>
    <xsl:param name="is_float"/>
    <xsl:choose>
      <xsl:when test="$is_float != $wanted or string(number($value)) = 'NaN'">NULL</xsl:when>
      <xsl:otherwise><xsl:value-of select="round(number($value))"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="time">
    <xsl:param name="at"/>
    <xsl:choose>
      <xsl:when test="$at">CONVERT(DATETIME, N'<xsl:call-template name="quote"><xsl:with-param name="text" select="$at"/></xsl:call-template>', 126)</xsl:when>
      <xsl:otherwise>NULL</xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="ensure">
    <xsl:param name="table"/>
    <xsl:param name="value"/>
    <xsl:text>IF NOT EXISTS (SELECT * FROM [dbo].[</xsl:text><xsl:value-of select="$table"/><xsl:text>] WHERE [identifier] = N'</xsl:text>
    <xsl:call-template name="quote"><xsl:with-param name="text" select="$value"/></xsl:call-template>
    <xsl:text>') INSERT INTO [dbo].[</xsl:text><xsl:value-of select="$table"/><xsl:text>] ([identifier]) VALUES (N'</xsl:text>
    <xsl:call-template name="quote"><xsl:with-param name="text" select="$value"/></xsl:call-template>
    <xsl:text>')&#10;/*GO*/&#10;</xsl:text>
  </xsl:template>

  <xsl:template name="id">
    <xsl:param name="table"/>
    <xsl:param name="key"/>
    <xsl:param name="value"/>
    <xsl:text>(SELECT MIN([</xsl:text><xsl:value-of select="$key"/><xsl:text>]) FROM [dbo].[</xsl:text><xsl:value-of select="$table"/>
    <xsl:text>] WHERE [identifier] = N'</xsl:text><xsl:call-template name="quote"><xsl:with-param name="text" select="$value"/></xsl:call-template><xsl:text>')</xsl:text>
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
