using System;
using PhoneHome;

namespace PhoneHomeExample
{
    /// <summary>
    /// Shows the activation dialog and prints what it returns: 0 for an accepted pin, -1
    /// otherwise. Runs where WPF runs.
    /// Usage: PhoneHomeExample [ProductName ProductVersion SerialNumber]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string productName = args.Length > 0 ? args[0] : "Acme";
            string productVersion = args.Length > 1 ? args[1] : "1.0";
            string serialNumber = args.Length > 2 ? args[2] : "12345";

            int result = CheckActive2Window.ShowWindow(productName, productVersion, serialNumber);
            Console.WriteLine("CheckActive2Window.ShowWindow returned {0}", result);
        }
    }
}
