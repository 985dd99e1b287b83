<?xml version="1.0" encoding="utf-8"?>
<!-- Plain view of an HTKK declaration: its general information, then every value of its body. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/">
    <xsl:variable name="tk" select="//*[local-name()='TKhaiThue']" />
    <xsl:variable name="nnt" select="//*[local-name()='NNT']" />
    <html>
      <head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title><xsl:value-of select="$tk/*[local-name()='tenTKhai']" /></title></head>
      <body style="font-family: 'Times New Roman', serif">
        <h2 style="text-align: center"><xsl:value-of select="$tk/*[local-name()='tenTKhai']" /></h2>
        <table border="1" cellspacing="0" cellpadding="4" width="100%">
          <tr><td>Mã tờ khai</td><td><xsl:value-of select="$tk/*[local-name()='maTKhai']" /></td></tr>
          <tr><td>Kỳ tính thuế</td><td><xsl:value-of select="$tk//*[local-name()='kyKKhai']" /></td></tr>
          <tr><td>Lần khai</td><td><xsl:value-of select="$tk/*[local-name()='soLan']" /></td></tr>
          <tr><td>Cơ quan thuế</td><td><xsl:value-of select="$tk/*[local-name()='tenCQTNoiNop']" /></td></tr>
          <tr><td>Mã số thuế</td><td><xsl:value-of select="$nnt/*[local-name()='mst']" /></td></tr>
          <tr><td>Người nộp thuế</td><td><xsl:value-of select="$nnt/*[local-name()='tenNNT']" /></td></tr>
        </table>
        <h3>Nội dung</h3>
        <table border="1" cellspacing="0" cellpadding="4" width="100%">
          <xsl:for-each select="/*/*[local-name()='HSoKhaiThue']/*[local-name()!='TTinChung']//*[not(*) and normalize-space(.)!='']">
            <tr><td><xsl:value-of select="local-name()" /></td><td><xsl:value-of select="." /></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
