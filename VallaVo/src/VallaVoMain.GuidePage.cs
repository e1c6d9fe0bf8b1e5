/*
 * Fills the rtbHistory rich-text box with a formatted guide page and toggles the text color of
 * lbpnLogsShowHide. ShowGuidePage hides the result actions and clears the box, then writes a
 * centered green title. After that it writes several sections, each with a white 12-point header
 * followed by plain paragraphs and bullet items, and it finally raises the box and maximizes the
 * form. Every piece of text comes from a cz.bhv(ckq.aye(...), ...) call. DimLabel and
 * BrightenLabel have the event-handler signature and set the label's color to medium grey or
 * white.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyberLock.API;
using VallaVo;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        private void ShowGuidePage(object c, EventArgs e)
        {
            // Both flags are passed as false before the box is rebuilt, so the result actions are
            // hidden while the guide is shown.
            this.SetResultActionsVisible(false, false);
            // Clearing first makes each call replace the box's content instead of appending a
            // second copy of the guide below the old text.
            this.rtbHistory.Clear();
            this.rtbHistory.SelectionAlignment = HorizontalAlignment.Center;
            // The title uses GreenColor at 14 points, which is larger than the 12-point white
            // headers of the later sections.
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129669), 8), Colors.GreenColor, 14f);
            this.rtbHistory.SelectionAlignment = HorizontalAlignment.Left;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129701), 6));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129699), 2));
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129705), 2), Color.White, 12f);
            // AppendText takes its style from the current selection, so these two resets bring
            // back the box's own font and color. Without them, the body text would keep the
            // header's size and color.
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129691), 6));
            // AppendBullet receives the target box explicitly, and the bullet items come after the
            // section's opening paragraphs.
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129713), 1));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129691), 6));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129683), 1));
            // Each later section repeats the same order: a white 12-point header, a reset of the
            // selection font and color, then paragraphs and bullets. A new section should keep
            // that reset right after its header.
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129663), 5), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129667), 5));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129725), 8));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129691), 6));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129709), 7));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129700), 3), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129709), 7));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129703), 3));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129725), 8));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129681), 0));
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129707), 1), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129691), 6));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129725), 8));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129703), 3));
            this.AppendBullet(this.rtbHistory, cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129691), 6));
            // The last three sections contain paragraphs only, with no bullet items.
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129663), 5), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129678), 6), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.rtbHistory.AppendTextWithHeader(cz.bhv(ckq.aye(129687), 4), Color.White, 12f);
            this.rtbHistory.SelectionFont = this.rtbHistory.Font;
            this.rtbHistory.SelectionColor = this.rtbHistory.ForeColor;
            this.rtbHistory.AppendText(cz.bhv(ckq.aye(129699), 2));
            // BringToFront raises the box above sibling controls in the z-order, so the guide is
            // not hidden by whatever was displayed before. The form is maximized after that.
            this.rtbHistory.BringToFront();
            this.MaximizeForm();
        }
        /// <summary>
        /// This sets only the label's ForeColor, to MediumGreyColor, and leaves its text and
        /// visibility as they are.
        /// </summary>
        private void DimLabel(object c, EventArgs e)
        {
            this.lbpnLogsShowHide.ForeColor = Colors.MediumGreyColor;
        }
        /// <summary>
        /// BrightenLabel undoes DimLabel by setting the label's color back to white.
        /// </summary>
        private void BrightenLabel(object c, EventArgs e)
        {
            this.lbpnLogsShowHide.ForeColor = Color.White;
        }
    }
}
