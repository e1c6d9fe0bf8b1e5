namespace VallaVo
{
    internal static class Strings
    {
        /// <summary>Where a licence is bought.</summary>
        internal const string UpgradeURL = "https://www.product-vendor.example/Dalrilin.aspx";
        /// <summary>The fixed password that marks a login with a product key.</summary>
        internal const string ProKeyAccount = "PRODUCT_KEY_PASSWORD";
    }
}
