namespace EtaxSignInterop
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Helpers of the interop user control: OLE colours and focus/validation for the host.
    /// </summary>
    internal static class ActiveXControlHelpers
    {
        internal static Color GetColorFromOleColor(int oleColor)
        {
            return ColorTranslator.FromOle(oleColor);
        }

        internal static int GetOleColorFromColor(Color color)
        {
            return ColorTranslator.ToOle(color);
        }

        // The host moved the focus away from the control: validate it as a form would.
        internal static void HandleFocus(UserControl f)
        {
            if (!f.ContainsFocus)
                f.Validate();
        }

        // A child control that loses the focus runs the control's validation, and so do its own children.
        internal static void WireUpHandlers(Control ctl, EventHandler validationHandler)
        {
            ctl.LostFocus += validationHandler;
            ctl.ControlAdded += (s, e) => WireUpHandlers(e.Control, validationHandler);
            foreach (Control child in ctl.Controls)
                WireUpHandlers(child, validationHandler);
        }
    }
}
