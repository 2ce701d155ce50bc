using System;

namespace AlreNor.Controls
{
  /// <summary>
  /// The buttons of an up-down control.
  /// </summary>
  public enum UpDownButton
  {
    Up,
    Down
  }

  /// <summary>
  /// Event data for a click on the up or down button of an up-down control.
  /// </summary>
  public class UpDownClickEventArgs : EventArgs
  {
    /// <summary>
    /// The button and both values are fixed when the event data is created. Equal values mean the
    /// click changed nothing, as at the Maximum or Minimum.
    /// </summary>
    public UpDownClickEventArgs( UpDownButton buttonID, decimal valueBefore, decimal valueAfter )
    {
      ButtonID = buttonID;
      ValueBefore = valueBefore;
      ValueAfter = valueAfter;
    }
    public UpDownButton ButtonID { get; }
    public decimal ValueBefore { get; }
    public decimal ValueAfter { get; }
  }
}
