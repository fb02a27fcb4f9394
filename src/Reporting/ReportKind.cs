namespace Monitor.Shared.Reporting
{
    /// <summary>
    /// The named report perspectives a server's data can be viewed as. Independent of the
    /// registry report builder: these drive the server Report page, which gives
    /// the server section a chart and table, like the System page.
    /// </summary>
    public enum ReportKind
    {
        /// <summary>
        /// Each member names a report perspective; adding one needs a matching view on the server
        /// Report page.
        /// </summary>
        MachineInventory,
        SoftwareLicence
    }
}
