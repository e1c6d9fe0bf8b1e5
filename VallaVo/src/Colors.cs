using System.Drawing;

namespace VallaVo
{
    /// <summary>
    /// The program's palette: dark mode unless SetLightModeColors switches it.
    /// </summary>
    internal static class Colors
    {
        internal static Color RedTextColor = Color.FromArgb(232, 72, 85);
        internal static Color BlueTextColor = Color.FromArgb(64, 158, 255);
        internal static Color GreenColor = Color.FromArgb(46, 204, 113);
        internal static Color LabelColor = Color.FromArgb(220, 220, 220);
        internal static Color WhiteColor = Color.White;
        internal static Color GreyTextColor = Color.FromArgb(150, 150, 150);
        internal static Color MediumGreyColor = Color.FromArgb(90, 90, 90);
        internal static Color AnalyzingColor = Color.FromArgb(241, 196, 15);
        internal static Color LargePanelColor = Color.FromArgb(30, 30, 30);
        internal static Color SmallPanelColor = Color.FromArgb(45, 45, 45);

        internal static void SetLightModeColors()
        {
            LabelColor = Color.FromArgb(30, 30, 30);
            WhiteColor = Color.Black;
            GreyTextColor = Color.FromArgb(110, 110, 110);
            MediumGreyColor = Color.FromArgb(200, 200, 200);
            LargePanelColor = Color.FromArgb(245, 245, 245);
            SmallPanelColor = Color.White;
        }
    }
}
