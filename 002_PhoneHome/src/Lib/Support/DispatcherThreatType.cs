namespace PhoneHome.Lib.Support
{
    /// <summary>
    /// The kind of dispatcher a DispatcherThread runs.
    /// </summary>
    public enum DispatcherThreatType
    {
        WPF
    }
}
