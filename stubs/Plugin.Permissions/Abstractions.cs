// Stand-in for Plugin.Permissions: the app only imports Plugin.Permissions.Abstractions and uses none of its types.
namespace Plugin.Permissions.Abstractions
{
    static class NamespaceMarker
    {
    }
}
