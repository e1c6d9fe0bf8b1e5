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
            this.aou(false, false);
            this.amr.Clear();
            this.amr.SelectionAlignment = HorizontalAlignment.Center;
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129669), 8), Colors.GreenColor, 14f);
            this.amr.SelectionAlignment = HorizontalAlignment.Left;
            this.amr.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.amr.AppendText(cz.bhv(ckq.aye(129701), 6));
            this.amr.AppendText(cz.bhv(ckq.aye(129699), 2));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129705), 2), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.amr.AppendText(cz.bhv(ckq.aye(129691), 6));
            this.aou(this.amr, cz.bhv(ckq.aye(129713), 1));
            this.aou(this.amr, cz.bhv(ckq.aye(129691), 6));
            this.aou(this.amr, cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129663), 5), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129667), 5));
            this.aou(this.amr, cz.bhv(ckq.aye(129725), 8));
            this.aou(this.amr, cz.bhv(ckq.aye(129691), 6));
            this.aou(this.amr, cz.bhv(ckq.aye(129709), 7));
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.amr.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129700), 3), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.aou(this.amr, cz.bhv(ckq.aye(129709), 7));
            this.aou(this.amr, cz.bhv(ckq.aye(129703), 3));
            this.aou(this.amr, cz.bhv(ckq.aye(129725), 8));
            this.amr.AppendText(cz.bhv(ckq.aye(129683), 1));
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendText(cz.bhv(ckq.aye(129681), 0));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129707), 1), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendText(cz.bhv(ckq.aye(129691), 6));
            this.aou(this.amr, cz.bhv(ckq.aye(129725), 8));
            this.aou(this.amr, cz.bhv(ckq.aye(129703), 3));
            this.aou(this.amr, cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendText(cz.bhv(ckq.aye(129691), 6));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129663), 5), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129687), 4));
            this.amr.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129678), 6), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129725), 8));
            this.amr.AppendText(cz.bhv(ckq.aye(129673), 3));
            this.amr.AppendTextWithHeader(cz.bhv(ckq.aye(129687), 4), Color.White, 12f);
            this.amr.SelectionFont = this.amr.Font;
            this.amr.SelectionColor = this.amr.ForeColor;
            this.amr.AppendText(cz.bhv(ckq.aye(129699), 2));
            this.amr.BringToFront();
            this.apn();
        }
        private void DimLabel(object c, EventArgs e)
        {
            this.aob.ForeColor = Colors.MediumGreyColor;
        }
        private void BrightenLabel(object c, EventArgs e)
        {
            this.aob.ForeColor = Color.White;
        }
    }
}
