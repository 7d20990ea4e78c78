<?xml version="1.0" encoding="utf-8"?>
<!-- Converts a plate file of the earlier MasterPlex version (.mlx) for the QT product. Both keep
     the plate as the same K_ key tree under the plate element K_5, so the document is copied
     unchanged; AQMlxLoader then links the standards and adds the settings the old file lacks. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" encoding="utf-8" indent="no"/>
  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
