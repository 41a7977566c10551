<?xml version="1.0"?>
<!-- Stand-in for Silverlight's code generation: turns a view into its partial class, with a field for each x:Name and InitializeComponent. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
    <xsl:output method="text"/>
    <xsl:variable name="names" select="//*[@x:Name][local-name() != 'VisualState']"/>
    <xsl:template match="/*">namespace <xsl:value-of select="substring-before(@x:Class, '.')"/>
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public partial class <xsl:value-of select="substring-after(@x:Class, '.')"/>
    {
<xsl:for-each select="$names">        internal <xsl:value-of select="concat(local-name(), ' ', @x:Name)"/>;
</xsl:for-each>
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new System.Uri("/<xsl:value-of select="substring-before(@x:Class, '.')"/>;component/<xsl:value-of select="substring-after(@x:Class, '.')"/>.xaml", System.UriKind.Relative));
<xsl:for-each select="$names"><xsl:value-of select="concat('            ', @x:Name, ' = (', local-name(), ')FindName(&quot;', @x:Name, '&quot;);&#10;')"/>
</xsl:for-each>        }
    }
}
</xsl:template>
</xsl:stylesheet>
