/*
 * Shows a fixed dialog for editing genetic algorithm parameters, held in the nested Options class.
 * A constructor stores either default Options or a copy of the caller's. The Load handler pushes
 * those values into the spin boxes, and the FormOptions getter reads the controls back into a new
 * Options. The two rates are fractions in Options and whole percents in the controls. Each
 * optional setting pairs a check box with a spin box, and their handlers keep a zero value and an
 * unchecked box in step.
 */
using System;
using System.Windows.Forms;

namespace AlreNor.Optimization.Genetic
{
	/// <summary>
	/// Options form for the genetic algorithm.
	/// </summary>
	public class GeneticForm : Form
	{
		/// <summary>Options.</summary>
		public class Options
		{
			/// <summary>Population size.</summary>
			public int Population { get; set; }
			/// <summary>Number of generations.</summary>
			public int Generations { get; set; }
			/// <summary>Rate of fittest organism survival.</summary>
			public double SurvivalRate { get; set; }
			/// <summary>Rate of unfittest organism survival.</summary>
			public double ExceptionRate { get; set; }
			/// <summary>Number of generations to evaluate convergence.</summary>
			public int Convergences { get; set; }
			/// <summary>Creates a new options.</summary>
			/// <remarks>Default values are set.</remarks>
			public Options() {
				// These defaults match the designer's initial control values and must stay inside
				// their ranges.
				Population = 100;
				Generations = 1000;
				SurvivalRate = 0.20;
				// This default shows as 5 in numException, the same value
				// chkException_CheckedChanged restores on re-checking.
				ExceptionRate = 0.05;
				Convergences = 100;
			}
			/// <summary>Creates a copy of this Options.</summary>
			/// <returns>copy</returns>
			public Options Copy() {
				// All five properties are int or double, so the copy shares no state with this
				// instance.
				return new Options() {
					Population = Population,
					Generations = Generations,
					SurvivalRate = SurvivalRate,
					ExceptionRate = ExceptionRate,
					Convergences = Convergences
				};
			}
		}
		
    	/// <summary>
    	/// Written only by the constructors and read only by GeneticForm_Load. FormOptions reads
    	/// the controls rather than this field.
    	/// </summary>
    	private Options _o;

		#region Windows Form Designer generated code
		/// <summary>Constructor.</summary>
		public GeneticForm() {
			// InitializeComponent creates the controls and wires the handlers, so it must run
			// before Load fires.
			InitializeComponent();
			_o = new Options();
		}
		/// <summary>Constructor.</summary>
		/// <param name="o">options</param>
		public GeneticForm(Options o) {
			// o must not be null, since Copy is called on it directly.
			InitializeComponent();
			// Holds a copy so the caller's instance is not shared with this form.
			_o = o.Copy();
		}
		/// <summary>When the form is loaded.</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void GeneticForm_Load(object sender, EventArgs e) {
			// Population must lie in 100 to 10,000, and Generations in 100 to 100,000, the
			// designer's Minimum and Maximum.
			numPopulation.Value = _o.Population;
			numGenerations.Value = _o.Generations;
			// Rates are stored as fractions and shown as percents, so 0.20 becomes 20. Values
			// outside each control's Minimum and Maximum make the assignment throw.
			numSurvival.Value = (decimal) (_o.SurvivalRate * 100);
			// ExceptionRate must lie in 0 to 0.10, because the control's range is 0 to 10.
			numException.Value = (decimal) (_o.ExceptionRate * 100);
			// A loaded 0 unchecks the matching box through the ValueChanged handler, which
			// disables its controls.
			numConverge.Value = _o.Convergences;
		}
		/// <summary>Gets the options selected in the form.</summary>
		/// <value>options</value>
		public Options FormOptions {
			// The (int) casts drop any fraction of the decimal values, and dividing by 100 turns
			// percents back into fractions.
			get {
				// Built fresh from the controls on each read. A percent of 20 gives 0.20, and 0
				// leaves the exception rate or convergence off.
				return new Options() {
					Population = (int) numPopulation.Value,
					Generations = (int) numGenerations.Value,
					SurvivalRate = (double) numSurvival.Value / 100,
					ExceptionRate = (double) numException.Value / 100,
					Convergences = (int) numConverge.Value
				};
			}
		}
		/// <summary>When the exception check box is clicked.</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void chkException_CheckedChanged(object sender, EventArgs e) {
			// The label, the spin box and the range label are enabled only while the box is
			// checked.
			lblException.Enabled = chkException.Checked;
			numException.Enabled = chkException.Checked;
			lblExceptionRange.Enabled = chkException.Checked;
			// Writing the value raises numException_ValueChanged, which sets Checked to the state
			// it already has, so the two handlers do not loop. Re-checking always restores 5, not
			// the user's earlier value.
			numException.Value = (chkException.Checked ? 5 : 0);		
		}
		/// <summary>When the exception number is changed.</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void numException_ValueChanged(object sender, EventArgs e) {
			// Zero means the exception rate is off, so typing 0 unchecks the box and disables its
			// controls.
			chkException.Checked = numException.Value != 0;
		}
		/// <summary>When the convergence check box is clicked.</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void chkConverge_CheckedChanged(object sender, EventArgs e) {
			// Same enabling pattern as for the exception group, applied to the convergence
			// controls.
			lblConverge.Enabled = chkConverge.Checked;
			numConverge.Enabled = chkConverge.Checked;
			lblConvergeRange.Enabled = chkConverge.Checked;
			// Re-checking always restores 100; unchecking stores 0, which is how a disabled
			// criterion reaches Options.
			numConverge.Value = (chkConverge.Checked ? 100 : 0);		
		}
		/// <summary>When the convergence number is changed.</summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void numConverge_ValueChanged(object sender, EventArgs e) {
			// Zero means no convergence cut-off, so the box follows the value.
			chkConverge.Checked = numConverge.Value != 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// disposing is true only on the explicit Dispose path, so the designer container is
			// released only then.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			// The base Form disposes the window and its child controls.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Created and laid out in InitializeComponent. The Minimum and Maximum set there on the
		/// spin boxes bound what GeneticForm_Load may assign.
		/// </summary>
		private System.Windows.Forms.GroupBox grpPopulation;
		/// <summary>
		/// DialogResult.OK on this button closes the dialog, and it is also the form's AcceptButton
		/// for the Enter key.
		/// </summary>
		private System.Windows.Forms.Button cmdOK;
		/// <summary>
		/// DialogResult.Cancel closes the dialog, and this is also the CancelButton for the Escape
		/// key.
		/// </summary>
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.NumericUpDown numPopulation;
		private System.Windows.Forms.Label lblPopulation;
		private System.Windows.Forms.GroupBox grpGenerations;
		private System.Windows.Forms.NumericUpDown numGenerations;
		private System.Windows.Forms.Label lblGenerations;
		private System.Windows.Forms.Label lblPopulationRange;
		private System.Windows.Forms.Label lblGenerationsRange;
		private System.Windows.Forms.GroupBox grpSurvival;
		private System.Windows.Forms.Label lblSurvivalRange;
		private System.Windows.Forms.NumericUpDown numSurvival;
		private System.Windows.Forms.Label lblSurvival;
		private System.Windows.Forms.GroupBox grpException;
		private System.Windows.Forms.Label lblExceptionRange;
		private System.Windows.Forms.NumericUpDown numException;
		private System.Windows.Forms.Label lblException;
		private System.Windows.Forms.GroupBox grpConverge;
		private System.Windows.Forms.Label lblConvergeRange;
		private System.Windows.Forms.NumericUpDown numConverge;
		private System.Windows.Forms.Label lblConverge;
		/// <summary>
		/// Starts checked, which matches numConverge's nonzero designer value of 100.
		/// </summary>
		private System.Windows.Forms.CheckBox chkConverge;
		/// <summary>
		/// Starts checked, which matches numException's designer value of 5.
		/// </summary>
		private System.Windows.Forms.CheckBox chkException;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.grpPopulation = new System.Windows.Forms.GroupBox();
			this.lblPopulationRange = new System.Windows.Forms.Label();
			this.numPopulation = new System.Windows.Forms.NumericUpDown();
			this.lblPopulation = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.grpGenerations = new System.Windows.Forms.GroupBox();
			this.lblGenerationsRange = new System.Windows.Forms.Label();
			this.numGenerations = new System.Windows.Forms.NumericUpDown();
			this.lblGenerations = new System.Windows.Forms.Label();
			this.grpSurvival = new System.Windows.Forms.GroupBox();
			this.lblSurvivalRange = new System.Windows.Forms.Label();
			this.numSurvival = new System.Windows.Forms.NumericUpDown();
			this.lblSurvival = new System.Windows.Forms.Label();
			this.grpException = new System.Windows.Forms.GroupBox();
			this.chkException = new System.Windows.Forms.CheckBox();
			this.lblExceptionRange = new System.Windows.Forms.Label();
			this.numException = new System.Windows.Forms.NumericUpDown();
			this.lblException = new System.Windows.Forms.Label();
			this.grpConverge = new System.Windows.Forms.GroupBox();
			this.chkConverge = new System.Windows.Forms.CheckBox();
			this.lblConvergeRange = new System.Windows.Forms.Label();
			this.numConverge = new System.Windows.Forms.NumericUpDown();
			this.lblConverge = new System.Windows.Forms.Label();
			this.grpPopulation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPopulation)).BeginInit();
			this.grpGenerations.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numGenerations)).BeginInit();
			this.grpSurvival.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSurvival)).BeginInit();
			this.grpException.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numException)).BeginInit();
			this.grpConverge.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numConverge)).BeginInit();
			this.SuspendLayout();
			// 
			// grpPopulation
			// 
			this.grpPopulation.Controls.Add(this.lblPopulationRange);
			this.grpPopulation.Controls.Add(this.numPopulation);
			this.grpPopulation.Controls.Add(this.lblPopulation);
			this.grpPopulation.Location = new System.Drawing.Point(12, 12);
			this.grpPopulation.Name = "grpPopulation";
			this.grpPopulation.Size = new System.Drawing.Size(296, 75);
			this.grpPopulation.TabIndex = 0;
			this.grpPopulation.TabStop = false;
			this.grpPopulation.Text = "Initial Population";
			// 
			// lblPopulationRange
			// 
			this.lblPopulationRange.AutoSize = true;
			this.lblPopulationRange.Location = new System.Drawing.Point(152, 43);
			this.lblPopulationRange.Name = "lblPopulationRange";
			this.lblPopulationRange.Size = new System.Drawing.Size(73, 13);
			this.lblPopulationRange.TabIndex = 2;
			this.lblPopulationRange.Text = "(100 - 10,000)";
			// 
			// numPopulation
			// 
			this.numPopulation.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numPopulation.Location = new System.Drawing.Point(26, 41);
			this.numPopulation.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numPopulation.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numPopulation.Name = "numPopulation";
			this.numPopulation.Size = new System.Drawing.Size(120, 20);
			this.numPopulation.TabIndex = 1;
			this.numPopulation.ThousandsSeparator = true;
			this.numPopulation.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// lblPopulation
			// 
			this.lblPopulation.AutoSize = true;
			this.lblPopulation.Location = new System.Drawing.Point(23, 22);
			this.lblPopulation.Name = "lblPopulation";
			this.lblPopulation.Size = new System.Drawing.Size(247, 13);
			this.lblPopulation.TabIndex = 0;
			this.lblPopulation.Text = "With how many organisms would you like to begin?";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(152, 462);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 5;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(233, 462);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 6;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			// 
			// grpGenerations
			// 
			this.grpGenerations.Controls.Add(this.lblGenerationsRange);
			this.grpGenerations.Controls.Add(this.numGenerations);
			this.grpGenerations.Controls.Add(this.lblGenerations);
			this.grpGenerations.Location = new System.Drawing.Point(12, 93);
			this.grpGenerations.Name = "grpGenerations";
			this.grpGenerations.Size = new System.Drawing.Size(296, 75);
			this.grpGenerations.TabIndex = 1;
			this.grpGenerations.TabStop = false;
			this.grpGenerations.Text = "Generations";
			// 
			// lblGenerationsRange
			// 
			this.lblGenerationsRange.AutoSize = true;
			this.lblGenerationsRange.Location = new System.Drawing.Point(152, 43);
			this.lblGenerationsRange.Name = "lblGenerationsRange";
			this.lblGenerationsRange.Size = new System.Drawing.Size(79, 13);
			this.lblGenerationsRange.TabIndex = 2;
			this.lblGenerationsRange.Text = "(100 - 100,000)";
			// 
			// numGenerations
			// 
			this.numGenerations.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numGenerations.Location = new System.Drawing.Point(26, 41);
			this.numGenerations.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.numGenerations.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numGenerations.Name = "numGenerations";
			this.numGenerations.Size = new System.Drawing.Size(120, 20);
			this.numGenerations.TabIndex = 1;
			this.numGenerations.ThousandsSeparator = true;
			this.numGenerations.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			// 
			// lblGenerations
			// 
			this.lblGenerations.AutoSize = true;
			this.lblGenerations.Location = new System.Drawing.Point(23, 22);
			this.lblGenerations.Name = "lblGenerations";
			this.lblGenerations.Size = new System.Drawing.Size(262, 13);
			this.lblGenerations.TabIndex = 0;
			this.lblGenerations.Text = "Over how many generations would you like to evolve?";
			// 
			// grpSurvival
			// 
			this.grpSurvival.Controls.Add(this.lblSurvivalRange);
			this.grpSurvival.Controls.Add(this.numSurvival);
			this.grpSurvival.Controls.Add(this.lblSurvival);
			this.grpSurvival.Location = new System.Drawing.Point(12, 174);
			this.grpSurvival.Name = "grpSurvival";
			this.grpSurvival.Size = new System.Drawing.Size(296, 90);
			this.grpSurvival.TabIndex = 3;
			this.grpSurvival.TabStop = false;
			this.grpSurvival.Text = "Survival Rate";
			// 
			// lblSurvivalRange
			// 
			this.lblSurvivalRange.AutoSize = true;
			this.lblSurvivalRange.Location = new System.Drawing.Point(152, 58);
			this.lblSurvivalRange.Name = "lblSurvivalRange";
			this.lblSurvivalRange.Size = new System.Drawing.Size(56, 13);
			this.lblSurvivalRange.TabIndex = 2;
			this.lblSurvivalRange.Text = "(5% - 40%)";
			// 
			// numSurvival
			// 
			this.numSurvival.Location = new System.Drawing.Point(26, 56);
			this.numSurvival.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
			this.numSurvival.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numSurvival.Name = "numSurvival";
			this.numSurvival.Size = new System.Drawing.Size(120, 20);
			this.numSurvival.TabIndex = 1;
			this.numSurvival.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// lblSurvival
			// 
			this.lblSurvival.Location = new System.Drawing.Point(23, 22);
			this.lblSurvival.Name = "lblSurvival";
			this.lblSurvival.Size = new System.Drawing.Size(271, 30);
			this.lblSurvival.TabIndex = 0;
			this.lblSurvival.Text = "What percentage of the fittest organisms should survive to spawn each new generat" +
    "ion?";
			// 
			// grpException
			// 
			this.grpException.Controls.Add(this.chkException);
			this.grpException.Controls.Add(this.lblExceptionRange);
			this.grpException.Controls.Add(this.numException);
			this.grpException.Controls.Add(this.lblException);
			this.grpException.Location = new System.Drawing.Point(12, 270);
			this.grpException.Name = "grpException";
			this.grpException.Size = new System.Drawing.Size(296, 90);
			this.grpException.TabIndex = 4;
			this.grpException.TabStop = false;
			this.grpException.Text = "     Exception Rate";
			// 
			// chkException
			// 
			this.chkException.AutoSize = true;
			this.chkException.Checked = true;
			this.chkException.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkException.Location = new System.Drawing.Point(7, 0);
			this.chkException.Name = "chkException";
			this.chkException.Size = new System.Drawing.Size(15, 14);
			this.chkException.TabIndex = 0;
			this.chkException.UseVisualStyleBackColor = true;
			this.chkException.CheckedChanged += new System.EventHandler(this.chkException_CheckedChanged);
			// 
			// lblExceptionRange
			// 
			this.lblExceptionRange.AutoSize = true;
			this.lblExceptionRange.Location = new System.Drawing.Point(152, 58);
			this.lblExceptionRange.Name = "lblExceptionRange";
			this.lblExceptionRange.Size = new System.Drawing.Size(56, 13);
			this.lblExceptionRange.TabIndex = 3;
			this.lblExceptionRange.Text = "(0% - 10%)";
			// 
			// numException
			// 
			this.numException.Location = new System.Drawing.Point(26, 56);
			this.numException.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numException.Name = "numException";
			this.numException.Size = new System.Drawing.Size(120, 20);
			this.numException.TabIndex = 2;
			this.numException.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numException.ValueChanged += new System.EventHandler(this.numException_ValueChanged);
			// 
			// lblException
			// 
			this.lblException.Location = new System.Drawing.Point(23, 22);
			this.lblException.Name = "lblException";
			this.lblException.Size = new System.Drawing.Size(262, 30);
			this.lblException.TabIndex = 1;
			this.lblException.Text = "What percentage of unfit organisms should survive to spawn out of dumb luck?";
			// 
			// grpConverge
			// 
			this.grpConverge.Controls.Add(this.chkConverge);
			this.grpConverge.Controls.Add(this.lblConvergeRange);
			this.grpConverge.Controls.Add(this.numConverge);
			this.grpConverge.Controls.Add(this.lblConverge);
			this.grpConverge.Location = new System.Drawing.Point(12, 366);
			this.grpConverge.Name = "grpConverge";
			this.grpConverge.Size = new System.Drawing.Size(296, 90);
			this.grpConverge.TabIndex = 2;
			this.grpConverge.TabStop = false;
			this.grpConverge.Text = "     Convergence Criterion";
			// 
			// chkConverge
			// 
			this.chkConverge.AutoSize = true;
			this.chkConverge.Checked = true;
			this.chkConverge.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkConverge.Location = new System.Drawing.Point(7, 0);
			this.chkConverge.Name = "chkConverge";
			this.chkConverge.Size = new System.Drawing.Size(15, 14);
			this.chkConverge.TabIndex = 0;
			this.chkConverge.UseVisualStyleBackColor = true;
			this.chkConverge.CheckedChanged += new System.EventHandler(this.chkConverge_CheckedChanged);
			// 
			// lblConvergeRange
			// 
			this.lblConvergeRange.AutoSize = true;
			this.lblConvergeRange.Location = new System.Drawing.Point(152, 58);
			this.lblConvergeRange.Name = "lblConvergeRange";
			this.lblConvergeRange.Size = new System.Drawing.Size(52, 13);
			this.lblConvergeRange.TabIndex = 3;
			this.lblConvergeRange.Text = "(0 - 1000)";
			// 
			// numConverge
			// 
			this.numConverge.Location = new System.Drawing.Point(26, 56);
			this.numConverge.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numConverge.Name = "numConverge";
			this.numConverge.Size = new System.Drawing.Size(120, 20);
			this.numConverge.TabIndex = 2;
			this.numConverge.ThousandsSeparator = true;
			this.numConverge.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numConverge.ValueChanged += new System.EventHandler(this.numConverge_ValueChanged);
			// 
			// lblConverge
			// 
			this.lblConverge.Location = new System.Drawing.Point(23, 22);
			this.lblConverge.Name = "lblConverge";
			this.lblConverge.Size = new System.Drawing.Size(271, 30);
			this.lblConverge.TabIndex = 1;
			this.lblConverge.Text = "How many generations in a row with converged solutions should short-circuit the e" +
    "volution?";
			// 
			// GeneticForm
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(320, 492);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.grpException);
			this.Controls.Add(this.grpConverge);
			this.Controls.Add(this.grpSurvival);
			this.Controls.Add(this.grpGenerations);
			this.Controls.Add(this.grpPopulation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GeneticForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Genetic Algorithm Parameters";
			this.Load += new System.EventHandler(this.GeneticForm_Load);
			this.grpPopulation.ResumeLayout(false);
			this.grpPopulation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPopulation)).EndInit();
			this.grpGenerations.ResumeLayout(false);
			this.grpGenerations.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numGenerations)).EndInit();
			this.grpSurvival.ResumeLayout(false);
			this.grpSurvival.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numSurvival)).EndInit();
			this.grpException.ResumeLayout(false);
			this.grpException.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numException)).EndInit();
			this.grpConverge.ResumeLayout(false);
			this.grpConverge.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numConverge)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
