<?xml version="1.0" encoding="utf-8"?>
<!-- Plain view of an electronic tax payment message answered with an error (MSG_ID 999). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/">
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>Nộp thuế điện tử</title></head>
      <body style="font-family: 'Times New Roman', serif">
        <h2 style="text-align: center">Thông báo lỗi nộp thuế điện tử <xsl:value-of select="//*[local-name()='TRAN_CODE']" /></h2>
        <table border="1" cellspacing="0" cellpadding="4" width="100%">
          <xsl:for-each select="//*[not(*) and normalize-space(.)!='' and not(ancestor::*[local-name()='Signature'])]">
            <tr><td><xsl:value-of select="local-name()" /></td><td><xsl:value-of select="." /></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
