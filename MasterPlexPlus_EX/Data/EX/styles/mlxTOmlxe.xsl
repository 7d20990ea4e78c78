<?xml version="1.0" encoding="utf-8"?>
<!-- Converts a plate file of the earlier version (.mlx) for the EX product. Both keep the plate
     as the same K_ key tree under the plate element K_5, so the document is copied unchanged and
     EXMlxLoader builds the plate from it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>
  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
