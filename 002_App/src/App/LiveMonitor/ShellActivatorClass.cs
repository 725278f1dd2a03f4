using System.Runtime.InteropServices;

namespace App.LiveMonitor
{
    /// <summary>
    /// The ApplicationActivationManager coclass; an instance is used as IShellActivator.
    /// </summary>
    [ComImport, Guid("45BA127D-10A8-46EA-8AB7-56EA9078943C")]
    internal class ShellActivatorClass
    {
    }
}
