using System;

namespace Monitor.Shared.Security
{
    /// <summary>
    /// A key issued to a client registration. Only its identity is kept here, never the key itself.
    /// </summary>
    public class IssuedKey
    {
        public string KeyId { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Set when the key is revoked; a revoked key is no longer active.
        /// </summary>
        public DateTime? RevokedAt { get; set; }
    }
}
