using System;

namespace Monitor.Shared.General
{
    public abstract class ChangeRequest
    {
        /// <summary>
        /// Get-only, so it is fixed at construction.
        /// </summary>
        public DateTime Created { get; } = DateTime.UtcNow;
    }
}
