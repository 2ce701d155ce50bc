/*
 * A modal dialog that edits simulated annealing settings held in the nested Options class. A
 * constructor stores a copy of the options in _o, Load pushes those values into the checkbox and
 * the NumericUpDown controls, and FormOptions reads the controls back into a new Options. Cooling
 * rate is stored as a fraction but shown as a percent, and both temperatures convert between
 * double and decimal on the way in and out. Checking the auto-set box disables every temperature
 * control. The ×1E-5 button derives the minimum temperature from the start temperature.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AlreNor.Optimization
{
  /// <summary>
  /// A fixed-size dialog with no taskbar entry; AcceptButton and CancelButton make Enter and Escape
  /// close it with OK or Cancel.
  /// </summary>
  public class SimulatedAnnealingForm : System.Windows.Forms.Form
  {
    #region Options

    /// <summary>
    /// These defaults match the designer's initial control values.
    /// </summary>
    public class Options
    {
      /// <summary>
      /// MinimumTemperature here equals StartTemperature times 1E-5, which is the lowest value the
      /// minimum control allows.
      /// </summary>
      public Options()
      {
        AutoSetTemperatures = true;
        StartTemperature = 1.0;
        MinimumTemperature = 0.00001;
        CoolingRate = 0.03;
        IterationsPerTemperature = 100;
      }

      public bool AutoSetTemperatures { get; set; }
      public double StartTemperature { get; set; }
      public double MinimumTemperature { get; set; }
      public double CoolingRate { get; set; }
      public int IterationsPerTemperature { get; set; }

      /// <summary>
      /// Every property is a bool, double or int, so the copy shares no state with the source.
      /// </summary>
      public Options Copy()
      {
        return new Options()
        {
          AutoSetTemperatures = AutoSetTemperatures,
          StartTemperature = StartTemperature,
          MinimumTemperature = MinimumTemperature,
          CoolingRate = CoolingRate,
          IterationsPerTemperature = IterationsPerTemperature
        };
      }
    }

  #endregion

    /// <summary>
    /// Load later writes these defaults into controls that already hold the same values.
    /// </summary>
    public SimulatedAnnealingForm( )
    {
      InitializeComponent( );

      _o = new Options( );
    }

    public SimulatedAnnealingForm( Options o )
    {
      InitializeComponent( );

      // The dialog copies o, so later changes to o don't alter what Load shows. A null o throws
      // here.
      _o = o.Copy( );
    }

    /// <summary>
    /// Child controls are disposed by base.Dispose; components holds only the designer's nonvisual
    /// components.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose( );
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent( )
    {
      this.cmdOK = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.grpCooling = new System.Windows.Forms.GroupBox();
      this.lblCoolingRange = new System.Windows.Forms.Label();
      this.numCooling = new System.Windows.Forms.NumericUpDown();
      this.lblCooling = new System.Windows.Forms.Label();
      this.grpTemperature = new System.Windows.Forms.GroupBox();
      this.cmdCalcMinTemp = new System.Windows.Forms.Button();
      this.chkAutoSetTemps = new System.Windows.Forms.CheckBox();
      this.lblMinTempRange = new System.Windows.Forms.Label();
      this.lblStartTempRange = new System.Windows.Forms.Label();
      this.numMinTemp = new System.Windows.Forms.NumericUpDown();
      this.numStartTemp = new System.Windows.Forms.NumericUpDown();
      this.lblMinTemp = new System.Windows.Forms.Label();
      this.lblStartTemp = new System.Windows.Forms.Label();
      this.grpIterations = new System.Windows.Forms.GroupBox();
      this.lblIterationsPerTempRange = new System.Windows.Forms.Label();
      this.numIterationsPerTemp = new System.Windows.Forms.NumericUpDown();
      this.lblIterationsPerTemp = new System.Windows.Forms.Label();
      this.grpCooling.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numCooling)).BeginInit();
      this.grpTemperature.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMinTemp)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStartTemp)).BeginInit();
      this.grpIterations.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numIterationsPerTemp)).BeginInit();
      this.SuspendLayout();
      // 
      // cmdOK
      // 
      this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.cmdOK.Location = new System.Drawing.Point(152, 387);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.Size = new System.Drawing.Size(75, 23);
      this.cmdOK.TabIndex = 3;
      this.cmdOK.Text = "OK";
      this.cmdOK.UseVisualStyleBackColor = true;
      // 
      // cmdCancel
      // 
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.Location = new System.Drawing.Point(233, 387);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(75, 23);
      this.cmdCancel.TabIndex = 4;
      this.cmdCancel.Text = "Cancel";
      this.cmdCancel.UseVisualStyleBackColor = true;
      // 
      // grpCooling
      // 
      this.grpCooling.Controls.Add(this.lblCoolingRange);
      this.grpCooling.Controls.Add(this.numCooling);
      this.grpCooling.Controls.Add(this.lblCooling);
      this.grpCooling.Location = new System.Drawing.Point(12, 172);
      this.grpCooling.Name = "grpCooling";
      this.grpCooling.Size = new System.Drawing.Size(296, 116);
      this.grpCooling.TabIndex = 1;
      this.grpCooling.TabStop = false;
      this.grpCooling.Text = "Cooling Rate";
      // 
      // lblCoolingRange
      // 
      this.lblCoolingRange.AutoSize = true;
      this.lblCoolingRange.Location = new System.Drawing.Point(152, 85);
      this.lblCoolingRange.Name = "lblCoolingRange";
      this.lblCoolingRange.Size = new System.Drawing.Size(56, 13);
      this.lblCoolingRange.TabIndex = 2;
      this.lblCoolingRange.Text = "(1% - 20%)";
      // 
      // numCooling
      // 
      this.numCooling.DecimalPlaces = 1;
      this.numCooling.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.numCooling.Location = new System.Drawing.Point(26, 83);
      this.numCooling.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.numCooling.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numCooling.Name = "numCooling";
      this.numCooling.Size = new System.Drawing.Size(120, 20);
      this.numCooling.TabIndex = 1;
      this.numCooling.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      // 
      // lblCooling
      // 
      this.lblCooling.Location = new System.Drawing.Point(23, 22);
      this.lblCooling.Name = "lblCooling";
      this.lblCooling.Size = new System.Drawing.Size(271, 58);
      this.lblCooling.TabIndex = 0;
      this.lblCooling.Text = "How much should the temperature be reduced each iteration of the algorithm? (Exam" +
          "ple: A value of 3% means 97% of the temperature persists from one iteration to th" +
          "e next.)";
      // 
      // grpTemperature
      // 
      this.grpTemperature.Controls.Add(this.cmdCalcMinTemp);
      this.grpTemperature.Controls.Add(this.chkAutoSetTemps);
      this.grpTemperature.Controls.Add(this.lblMinTempRange);
      this.grpTemperature.Controls.Add(this.lblStartTempRange);
      this.grpTemperature.Controls.Add(this.numMinTemp);
      this.grpTemperature.Controls.Add(this.numStartTemp);
      this.grpTemperature.Controls.Add(this.lblMinTemp);
      this.grpTemperature.Controls.Add(this.lblStartTemp);
      this.grpTemperature.Location = new System.Drawing.Point(12, 12);
      this.grpTemperature.Name = "grpTemperature";
      this.grpTemperature.Size = new System.Drawing.Size(296, 154);
      this.grpTemperature.TabIndex = 0;
      this.grpTemperature.TabStop = false;
      this.grpTemperature.Text = "     Automatically Set Temperatures";
      // 
      // cmdCalcMinTemp
      // 
      this.cmdCalcMinTemp.Location = new System.Drawing.Point(234, 121);
      this.cmdCalcMinTemp.Name = "cmdCalcMinTemp";
      this.cmdCalcMinTemp.Size = new System.Drawing.Size(48, 20);
      this.cmdCalcMinTemp.TabIndex = 0;
      this.cmdCalcMinTemp.Text = "×1E-5";
      this.cmdCalcMinTemp.UseVisualStyleBackColor = true;
      this.cmdCalcMinTemp.Click += new System.EventHandler(this.cmdCalcMinTemp_Click);
      // 
      // chkAutoSetTemps
      // 
      this.chkAutoSetTemps.AutoSize = true;
      this.chkAutoSetTemps.Checked = true;
      this.chkAutoSetTemps.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkAutoSetTemps.Location = new System.Drawing.Point(7, 0);
      this.chkAutoSetTemps.Name = "chkAutoSetTemps";
      this.chkAutoSetTemps.Size = new System.Drawing.Size(15, 14);
      this.chkAutoSetTemps.TabIndex = 1;
      this.chkAutoSetTemps.UseVisualStyleBackColor = true;
      this.chkAutoSetTemps.CheckedChanged += new System.EventHandler(this.chkAutoSetTemps_CheckedChanged);
      // 
      // lblMinTempRange
      // 
      this.lblMinTempRange.AutoSize = true;
      this.lblMinTempRange.Location = new System.Drawing.Point(152, 123);
      this.lblMinTempRange.Name = "lblMinTempRange";
      this.lblMinTempRange.Size = new System.Drawing.Size(76, 13);
      this.lblMinTempRange.TabIndex = 7;
      this.lblMinTempRange.Text = "(.00001 - .001)";
      // 
      // lblStartTempRange
      // 
      this.lblStartTempRange.AutoSize = true;
      this.lblStartTempRange.Location = new System.Drawing.Point(152, 45);
      this.lblStartTempRange.Name = "lblStartTempRange";
      this.lblStartTempRange.Size = new System.Drawing.Size(46, 13);
      this.lblStartTempRange.TabIndex = 4;
      this.lblStartTempRange.Text = "(1 - 100)";
      // 
      // numMinTemp
      // 
      this.numMinTemp.DecimalPlaces = 5;
      this.numMinTemp.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
      this.numMinTemp.Location = new System.Drawing.Point(26, 121);
      this.numMinTemp.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.numMinTemp.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            327680});
      this.numMinTemp.Name = "numMinTemp";
      this.numMinTemp.Size = new System.Drawing.Size(120, 20);
      this.numMinTemp.TabIndex = 6;
      this.numMinTemp.Value = new decimal(new int[] {
            1,
            0,
            0,
            327680});
      // 
      // numStartTemp
      // 
      this.numStartTemp.DecimalPlaces = 1;
      this.numStartTemp.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.numStartTemp.Location = new System.Drawing.Point(26, 43);
      this.numStartTemp.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numStartTemp.Name = "numStartTemp";
      this.numStartTemp.Size = new System.Drawing.Size(120, 20);
      this.numStartTemp.TabIndex = 3;
      this.numStartTemp.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // lblMinTemp
      // 
      this.lblMinTemp.Location = new System.Drawing.Point(23, 76);
      this.lblMinTemp.Name = "lblMinTemp";
      this.lblMinTemp.Size = new System.Drawing.Size(262, 42);
      this.lblMinTemp.TabIndex = 5;
      this.lblMinTemp.Text = "What is the minimum temperature? A good rule of thumb is to set this to 1/100,000t" +
          "h of the start temperature. (Multiply the start temperature by 1E-5.)";
      // 
      // lblStartTemp
      // 
      this.lblStartTemp.Location = new System.Drawing.Point(23, 22);
      this.lblStartTemp.Name = "lblStartTemp";
      this.lblStartTemp.Size = new System.Drawing.Size(262, 18);
      this.lblStartTemp.TabIndex = 2;
      this.lblStartTemp.Text = "What is the start temperature?";
      // 
      // grpIterations
      // 
      this.grpIterations.Controls.Add(this.lblIterationsPerTempRange);
      this.grpIterations.Controls.Add(this.numIterationsPerTemp);
      this.grpIterations.Controls.Add(this.lblIterationsPerTemp);
      this.grpIterations.Location = new System.Drawing.Point(12, 294);
      this.grpIterations.Name = "grpIterations";
      this.grpIterations.Size = new System.Drawing.Size(296, 87);
      this.grpIterations.TabIndex = 2;
      this.grpIterations.TabStop = false;
      this.grpIterations.Text = "Iterations Per Temperature";
      // 
      // lblIterationsPerTempRange
      // 
      this.lblIterationsPerTempRange.AutoSize = true;
      this.lblIterationsPerTempRange.Location = new System.Drawing.Point(152, 56);
      this.lblIterationsPerTempRange.Name = "lblIterationsPerTempRange";
      this.lblIterationsPerTempRange.Size = new System.Drawing.Size(46, 13);
      this.lblIterationsPerTempRange.TabIndex = 2;
      this.lblIterationsPerTempRange.Text = "(1-1000)";
      // 
      // numIterationsPerTemp
      // 
      this.numIterationsPerTemp.Location = new System.Drawing.Point(26, 54);
      this.numIterationsPerTemp.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numIterationsPerTemp.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numIterationsPerTemp.Name = "numIterationsPerTemp";
      this.numIterationsPerTemp.Size = new System.Drawing.Size(120, 20);
      this.numIterationsPerTemp.TabIndex = 1;
      this.numIterationsPerTemp.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      // 
      // lblIterationsPerTemp
      // 
      this.lblIterationsPerTemp.Location = new System.Drawing.Point(23, 22);
      this.lblIterationsPerTemp.Name = "lblIterationsPerTemp";
      this.lblIterationsPerTemp.Size = new System.Drawing.Size(271, 29);
      this.lblIterationsPerTemp.TabIndex = 0;
      this.lblIterationsPerTemp.Text = "At each temperature setting, how many attempts to move to a lower energy state sho" +
          "uld be made?";
      // 
      // AnnealingForm
      // 
      this.AcceptButton = this.cmdOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancel;
      this.ClientSize = new System.Drawing.Size(320, 419);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.grpTemperature);
      this.Controls.Add(this.grpIterations);
      this.Controls.Add(this.grpCooling);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AnnealingForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Simulated Annealing Parameters";
      this.Load += new System.EventHandler(this.AnnealingForm_Load);
      this.grpCooling.ResumeLayout(false);
      this.grpCooling.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numCooling)).EndInit();
      this.grpTemperature.ResumeLayout(false);
      this.grpTemperature.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numMinTemp)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numStartTemp)).EndInit();
      this.grpIterations.ResumeLayout(false);
      this.grpIterations.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numIterationsPerTemp)).EndInit();
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button cmdOK;
    private System.Windows.Forms.Button cmdCancel;
    private System.Windows.Forms.GroupBox grpCooling;
    private System.Windows.Forms.Label lblCoolingRange;
    private System.Windows.Forms.NumericUpDown numCooling;
    private System.Windows.Forms.Label lblCooling;
    private System.Windows.Forms.GroupBox grpTemperature;
    private System.Windows.Forms.Label lblStartTempRange;
    private System.Windows.Forms.NumericUpDown numStartTemp;
    private System.Windows.Forms.Label lblStartTemp;
    private System.Windows.Forms.CheckBox chkAutoSetTemps;
    private System.Windows.Forms.Label lblMinTempRange;
    private System.Windows.Forms.NumericUpDown numMinTemp;
    private System.Windows.Forms.Label lblMinTemp;
    private System.Windows.Forms.Button cmdCalcMinTemp;
    private System.Windows.Forms.GroupBox grpIterations;
    private System.Windows.Forms.Label lblIterationsPerTempRange;
    private System.Windows.Forms.NumericUpDown numIterationsPerTemp;
    private System.Windows.Forms.Label lblIterationsPerTemp;

    #endregion

    /// <summary>
    /// Set only by the constructors and read only in Load; edits never flow back into it.
    /// </summary>
    private Options _o;

    private void AnnealingForm_Load( object sender, EventArgs e )
    {
      chkAutoSetTemps.Checked = _o.AutoSetTemperatures;
      // Each Value setter throws if the value lies outside its control's Minimum and Maximum.
      // Options passed in must stay within the ranges shown on the range labels.
      numStartTemp.Value = (decimal) _o.StartTemperature; // gotta trick C#
      // An explicit double-to-decimal cast throws OverflowException on NaN or infinity, before any
      // range check runs.
      numMinTemp.Value = (decimal) _o.MinimumTemperature; // cast to decimal
      // CoolingRate is a fraction and the control shows percent, so 0.03 becomes 3.
      numCooling.Value = (decimal) ( _o.CoolingRate * 100.0 ); // cast to decimal
      // The int converts to decimal implicitly and must lie between 1 and 1000.
      numIterationsPerTemp.Value = _o.IterationsPerTemperature;

      // The designer checks the box before wiring CheckedChanged, so loading a true value raises
      // no event. This call disables the temperature controls anyway.
      chkAutoSetTemps_CheckedChanged( this, EventArgs.Empty ); // gotta get controls right
    }

    /// <summary>
    /// Builds a new Options from the current control values on every get. _o is never updated.
    /// </summary>
    public Options FormOptions
    {
      get
      {
        // Cooling divides by 100, so a shown 3.5 returns 0.035; the int cast truncates any
        // fraction.
        return new Options()
        {
          AutoSetTemperatures     = chkAutoSetTemps.Checked,
          StartTemperature        = (double) numStartTemp.Value, // cast to double
          MinimumTemperature      = (double) numMinTemp.Value, // cast to double
          CoolingRate             = ( (double) numCooling.Value ) / 100.0, // decimal to % to double
          IterationsPerTemperature= (int) numIterationsPerTemp.Value // cast to int
        };
      }
    }

    /// <summary>
    /// Disabling only greys the controls out; FormOptions still returns their values even while
    /// auto-set is checked.
    /// </summary>
    private void chkAutoSetTemps_CheckedChanged( object sender, EventArgs e )
    {
      lblStartTemp.Enabled          = !chkAutoSetTemps.Checked;
      numStartTemp.Enabled          = !chkAutoSetTemps.Checked;
      lblStartTempRange.Enabled     = !chkAutoSetTemps.Checked;

      lblMinTemp.Enabled            = !chkAutoSetTemps.Checked;
      numMinTemp.Enabled            = !chkAutoSetTemps.Checked;
      lblMinTempRange.Enabled       = !chkAutoSetTemps.Checked;
      cmdCalcMinTemp.Enabled        = !chkAutoSetTemps.Checked;
    }

    /// <summary>
    /// The start temperature spans 1 to 100 (the default NumericUpDown maximum), so the product
    /// stays within the minimum control's 0.00001 to 0.001 range. For example, 50 gives 0.0005.
    /// Raising the start maximum could push the product past 0.001, and setting Value then throws.
    /// </summary>
    private void cmdCalcMinTemp_Click( object sender, EventArgs e )
    {
      // Decimal arithmetic keeps the product exact, so a start of 1 gives exactly 0.00001 and a
      // start of 100 gives exactly 0.001.
      numMinTemp.Value = numStartTemp.Value * 0.00001m;
    }
  }
}
