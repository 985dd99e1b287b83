// Stands in for Microsoft.InteropFormTools (Interop Forms Toolkit): the marker for events exposed to the COM host.
using System;

namespace Microsoft.InteropFormTools
{
    [AttributeUsage(AttributeTargets.Event | AttributeTargets.Method)]
    public sealed class InteropFormEventAttribute : Attribute
    {
    }
}
