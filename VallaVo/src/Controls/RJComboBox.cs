using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Features.Core.UI.Controls
{
    /// <summary>
    /// A flat combo box with a coloured border: a ComboBox inside a padded UserControl.
    /// </summary>
    [DefaultEvent("OnSelectedIndexChanged")]
    public class RJComboBox : UserControl
    {
        private readonly ComboBox comboBox = new ComboBox { Dock = DockStyle.Fill, FlatStyle = FlatStyle.Flat };
        private int borderSize = 1;

        public event EventHandler OnSelectedIndexChanged;

        public RJComboBox()
        {
            Padding = new Padding(borderSize);
            Controls.Add(comboBox);
            comboBox.SelectedIndexChanged += (sender, e) => OnSelectedIndexChanged?.Invoke(this, e);
        }

        public Color BorderColor { get => base.BackColor; set => base.BackColor = value; }
        public int BorderSize { get => borderSize; set { borderSize = value; Padding = new Padding(value); } }
        public Color IconColor { get; set; }
        public Color ListBackColor { get => comboBox.BackColor; set => comboBox.BackColor = value; }
        public Color ListTextColor { get => comboBox.ForeColor; set => comboBox.ForeColor = value; }
        public string Texts { get => comboBox.Text; set => comboBox.Text = value; }
        public int SelectedIndex { get => comboBox.SelectedIndex; set => comboBox.SelectedIndex = value; }
        public ComboBoxStyle DropDownStyle { get => comboBox.DropDownStyle; set => comboBox.DropDownStyle = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBox.ObjectCollection Items => comboBox.Items;
    }
}
