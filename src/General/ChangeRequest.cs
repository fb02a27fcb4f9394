using System;

namespace Monitor.Shared.General
{
    public abstract class ChangeRequest
    {
        /// <summary>
        /// Get-only, so it is fixed at construction. UtcNow is already UTC, so ToUniversalTime
        /// leaves it unchanged.
        /// </summary>
        public DateTime Created { get; } = DateTime.UtcNow.ToUniversalTime();
    }
}
