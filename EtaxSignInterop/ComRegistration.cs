namespace EtaxSignInterop
{
    using System;

    /// <summary>
    /// COM registration of the control ([ComRegisterFunction]): these machines have no COM,
    /// so registering can only report that it is not available.
    /// </summary>
    internal static class ComRegistration
    {
        internal static void RegisterControl(Type t)
        {
            throw new PlatformNotSupportedException("COM registration of " + t.FullName + " is not available on this machine.");
        }

        internal static void UnregisterControl(Type t)
        {
            throw new PlatformNotSupportedException("COM registration of " + t.FullName + " is not available on this machine.");
        }
    }
}
