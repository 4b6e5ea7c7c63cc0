namespace Solrenia.Core.RDPClient.Properties
{
    /// <summary>
    /// Strongly typed access to Properties/Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager(
                        "Solrenia.Core.RDPClient.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static global::DevExpress.Utils.Svg.SvgImage editcolors =>
            (global::DevExpress.Utils.Svg.SvgImage)ResourceManager.GetObject("editcolors", Culture);

        internal static global::System.Drawing.Icon scanner =>
            (global::System.Drawing.Icon)ResourceManager.GetObject("scanner", Culture);

        internal static global::System.Drawing.Bitmap SignatureImage =>
            (global::System.Drawing.Bitmap)ResourceManager.GetObject("SignatureImage", Culture);

        internal static global::DevExpress.Utils.Svg.SvgImage solrenia5 =>
            (global::DevExpress.Utils.Svg.SvgImage)ResourceManager.GetObject("solrenia5", Culture);
    }
}
