<?xml version="1.0" encoding="utf-8"?>
<!-- Copies the basic XML and orders the children of frames by page, then top, then left.
     A story has no bounds of its own: the first of its frames gives them. The parameters are
     the ones AnalyseContent.OrderFrameXsl passes; this plain ordering does not use them. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="Tolerance" select="0"/>
  <xsl:param name="SortByPage" select="0"/>
  <xsl:param name="SortMode" select="1"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="frames">
    <xsl:copy>
      <xsl:apply-templates select="@*"/>
      <xsl:apply-templates select="*">
        <xsl:sort select="@page" data-type="number"/>
        <xsl:sort select="(@top|*/@top)[1]" data-type="number"/>
        <xsl:sort select="(@left|*/@left)[1]" data-type="number"/>
      </xsl:apply-templates>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
