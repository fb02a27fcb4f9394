namespace Monitor.Shared.Alerting;

/// <summary>
///     What one condition looked like in one evaluation.
///     <para>
///         <see cref="SubId" /> is the caller's key in the instance dictionary, stable across passes.
///         <see cref="Deconstruct" /> returns this observation's fields, so a caller can unpack one directly.
///     </para>
/// </summary>
public sealed record ConditionObservation( string SubId, bool Breaching, string Subject, string Detail )
{
    /// <summary>
    /// Unpacks in parameter order, SubId, Breaching, Subject, Detail, so positional patterns line
    /// up with the record's constructor.
    /// </summary>
    public void Deconstruct( out string SubId, out bool Breaching, out string Subject, out string Detail )
    {
        SubId     = this.SubId;
        Breaching = this.Breaching;
        Subject   = this.Subject;
        Detail    = this.Detail;
    }
}
