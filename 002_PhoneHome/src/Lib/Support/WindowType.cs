using System;

namespace PhoneHome.Lib.Support
{
    /// <summary>
    /// A window class that a WindowManager can create, under the Enum value that names it.
    /// </summary>
    public class WindowType
    {
        public readonly Type WindowClass;
        public readonly Enum WindowEnum;
        public readonly bool IsDialog;
        public readonly bool AllowsMultipleInstances;

        public WindowType(Type WindowClass, Enum WindowEnum, bool IsDialog, bool AllowsMultipleInstances)
        {
            this.WindowClass = WindowClass;
            this.WindowEnum = WindowEnum;
            this.IsDialog = IsDialog;
            this.AllowsMultipleInstances = AllowsMultipleInstances;
        }
    }
}
