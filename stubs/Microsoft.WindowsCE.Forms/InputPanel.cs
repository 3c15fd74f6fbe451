// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the soft keyboard of a Windows Mobile device.
// Outside the device there is no soft keyboard: it only keeps whether it is shown.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        /// <summary>
        /// Shows (true) or hides (false) the soft keyboard
        /// </summary>
        public bool Enabled { get; set; }
    }
}
