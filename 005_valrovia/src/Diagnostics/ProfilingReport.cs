namespace VALROVIA.Diagnostics {
    /// <summary>
    /// The level a sample is reported at; None reports nothing.
    /// </summary>
    public enum ProfilingReport {
        None,
        Log,
        Warning,
        Error
    }
}
