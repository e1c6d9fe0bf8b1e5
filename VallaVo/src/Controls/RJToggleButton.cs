using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Features.Core.UI.Controls
{
    /// <summary>
    /// An on/off switch: a check box drawn as a rounded track with a round knob.
    /// </summary>
    public class RJToggleButton : CheckBox
    {
        public Color OnBackColor { get; set; } = Color.MediumSlateBlue;
        public Color OnToggleColor { get; set; } = Color.WhiteSmoke;
        public Color OffBackColor { get; set; } = Color.Gray;
        public Color OffToggleColor { get; set; } = Color.Gainsboro;

        public RJToggleButton()
        {
            MinimumSize = new Size(45, 22);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int knob = Height - 5;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.Clear(Parent?.BackColor ?? BackColor);
            using (var track = new GraphicsPath())
            {
                track.AddArc(0, 0, Height - 1, Height - 1, 90, 180);
                track.AddArc(Width - Height, 0, Height - 1, Height - 1, 270, 180);
                track.CloseFigure();
                using (var brush = new SolidBrush(Checked ? OnBackColor : OffBackColor))
                    e.Graphics.FillPath(brush, track);
            }
            using (var brush = new SolidBrush(Checked ? OnToggleColor : OffToggleColor))
                e.Graphics.FillEllipse(brush, Checked ? Width - Height + 1 : 2, 2, knob, knob);
        }
    }
}
