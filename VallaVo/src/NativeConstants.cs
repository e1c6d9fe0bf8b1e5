namespace VallaVo
{
    internal static class NativeConstants
    {
        /// <summary>The vendor's online settings (one "UV=&lt;version&gt;|--|&lt;message&gt;" line per version).</summary>
        internal const string OnlineSettingsServer = "https://www.product-vendor.example/index.php/VallaVo/settings.txt";
    }
}
