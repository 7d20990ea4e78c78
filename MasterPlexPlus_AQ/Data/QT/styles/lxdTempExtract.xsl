<?xml version="1.0" encoding="utf-8"?>
<!-- Extracts the kit template stored in an instrument data file (.lxd): the first
     __MLx_Template element, with the plate layout K_5 (wells, bead infos, group types) that
     AQTmpltLoader applies to the loaded plate. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>
  <xsl:template match="/">
    <xsl:copy-of select="(//__MLx_Template)[1]"/>
  </xsl:template>
</xsl:stylesheet>
