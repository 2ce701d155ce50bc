using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlreNor.Controls
{
    /// <summary>
    /// An up-down control for displaying only even (or odd) numbers.
    /// </summary>
    public partial class EvenOddNumericUpDown : AbsNumericUpDown
    {
        /// <summary>
        /// The last (valid) value.
        /// </summary>
        private Decimal _lastValue;

        /// <summary>
        /// Prevents reentry into the OnValueChanged() method.
        /// </summary>
        private Boolean _preventReentry;

        /// <summary>
        /// Indicates whether or not the control is showing even numbers.
        /// </summary>
        private Boolean _isEven;

        /// <summary>
        /// Constructs a new EvenOddNumericUpDown control.
        /// </summary>
        public EvenOddNumericUpDown() : this(null) { }

        /// <summary>
        /// Constructs a new EvenOddNumericUpDown control.
        /// </summary>
        /// <param name="container">The container to add this control to.</param>
        public EvenOddNumericUpDown(IContainer container)
        {
            if (container != null) { container.Add(this); }
            InitializeComponent();

            // Stepping by an even amount from a valid value keeps the parity.
            base.Increment = 2;
            _preventReentry = false;
            _isEven = true; // default to showing even numbers only
            _lastValue = Value;
        }

        /// <summary>
        /// Gets or sets the increment for this control. The increment is an even integer.
        /// </summary>
        [Browsable(true), Category("Data"),
        Description("Gets or sets the increment for this control. This value must be an even integer."),
        DefaultValue(2), RefreshProperties(RefreshProperties.Repaint)]
        public new decimal Increment
        {
            get { return base.Increment; }
            // Odd increments are silently ignored, because an odd step would flip the parity on
            // every click.
            set { if (value % 2 == 0) { base.Increment = value; } } // must be even increment
        }

        /// <summary>
        /// Gets or sets whether this control shows even (or odd) numbers only.
        /// </summary>
        [Browsable(true), Category("Data"),
        Description("Gets or sets whether this control shows even (or odd) numbers only."),
        DefaultValue(true), RefreshProperties(RefreshProperties.Repaint)]
        public Boolean Even
        {
            get { return _isEven; }
            set
            {
                _isEven = value;
                // Switching the mode can leave the current Value with the wrong parity, so the
                // value-change logic is run to snap it.
                if ((value && Value % 2 != 0) || (!value && Value % 2 == 0))
                {
                    OnValueChanged(EventArgs.Empty); // revert because new value doesn't match now
                }
            }
        }

        /// <summary>
        /// Called when the Value property changes.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnValueChanged(EventArgs e)
        {
            if (_preventReentry) // don't revert if currently preventing a revert
            {
                _preventReentry = false;
                return;
            }

            if ((_isEven && Value % 2 != 0) || (!_isEven && Value % 2 == 0)) // illegal value
            {
                // Assigning Value below raises OnValueChanged again. The flag makes that nested
                // call return at once, so the snapped value is not checked again.
                _preventReentry = true; // don't revert next time
                if (Value > _lastValue)
                {
                    // Snaps one step in the direction of the change, or back to the last value
                    // when that step would leave the range. With Increment 2, going from 4 to 5
                    // gives 6, and going from 4 to 3 gives 2.
                    Value = _lastValue + Increment <= Maximum ? _lastValue + Increment : _lastValue;
                }
                else if (Value < _lastValue)
                {
                    Value = _lastValue - Increment >= Minimum ? _lastValue - Increment : _lastValue;
                }
                else
                {
                    // Even was switched: the value moves one up, or one down at the maximum.
                    Value = Value < Maximum ? Value + 1 : Value - 1;
                }
                // Setting Value to what it already is raises nothing, so the flag is cleared here.
                _preventReentry = false;
            }

            _lastValue = Value;

            // Only the outer call reaches here, so ValueChanged listeners see the corrected value.
            base.OnValueChanged(e); // do the base work
        }
    }
}
