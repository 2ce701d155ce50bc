using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace AlreNor.Controls
{
    [ToolboxBitmap(typeof(NumericUpDown))]
    public partial class EvenOddNumericUpDown : AbsNumericUpDown
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
