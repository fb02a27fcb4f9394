/*
 * Values are unnumbered, so Viewer is 0 and Administrator is 1, and default(TenantRole) is Viewer.
 */
namespace Monitor.Shared.Tenants
{
    public enum TenantRole
    {
        Viewer,
        Administrator
    }
}
