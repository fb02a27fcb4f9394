/*
 * Shapes client registrations and their keys into summary classes. ClientRegistrationSummary.From
 * copies a registration's fields and maps each key through ClientKeySummary.From. Two further
 * plain classes hold the fields for creating a registration and for an issued key's id and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monitor.Shared.Security;

namespace Monitor.Shared.ClientRegistrations;

public class ClientRegistrationSummary
{
    public string Id { get; set; } = string.Empty;
    public string ApplicationName { get; set; } = string.Empty;
    public List<string> AllowedSystemNames { get; set; } = new();
    public List<string> AllowedApplicationNames { get; set; } = new();
    public bool Active { get; set; }
    public DateTime CreatedAt { get; set; }
    public string Description { get; set; } = string.Empty;
    public List<ClientKeySummary> Keys { get; set; } = new();

    /// <summary>
    /// Recomputed from the list on each read, using the same trimmed wildcard test as
    /// ClientRegistration.IsRelay, so a summary reports relay status without needing its
    /// registration.
    /// </summary>
    public bool IsRelay =>
        AllowedApplicationNames.Any(allowed => allowed.Trim() == ClientRegistration.AnyApplication);

    /// <summary>
    /// Both name lists are assigned by reference, so changing them on the summary changes the
    /// registration's own lists. Only Keys is built as a new list.
    /// </summary>
    public static ClientRegistrationSummary From(ClientRegistration registration) => new()
    {
        Id = registration.Id,
        ApplicationName = registration.ApplicationName,
        AllowedSystemNames = registration.AllowedSystemNames,
        AllowedApplicationNames = registration.AllowedApplicationNames,
        Active = registration.Active,
        CreatedAt = registration.CreatedAt,
        Description = registration.Description,
        Keys = registration.Keys.Select(ClientKeySummary.From).ToList()
    };
}

public class ClientKeySummary
{
    public string KeyId { get; set; } = string.Empty;
    public string Label { get; set; } = string.Empty;
    public DateTime CreatedAt { get; set; }
    public DateTime? RevokedAt { get; set; }

    /// <summary>
    /// Copies just these four fields from the key.
    /// </summary>
    public static ClientKeySummary From(IssuedKey key) => new()
    {
        KeyId = key.KeyId,
        Label = key.Label,
        CreatedAt = key.CreatedAt,
        RevokedAt = key.RevokedAt
    };
}

public class CreateClientRegistrationRequest
{
    public string ApplicationName { get; set; } = string.Empty;
    public List<string> AllowedSystemNames { get; set; } = new();
    public List<string> AllowedApplicationNames { get; set; } = new();
    public string Description { get; set; } = string.Empty;
}

public class IssuedClientKey
{
    public string KeyId { get; set; } = string.Empty;
    public string Key { get; set; } = string.Empty;
}
