using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GarteTia.Helper
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Checks the permission and asks for it if not yet granted; true when granted.
        /// </summary>
        public static async Task<bool> GetPermission<T>() where T : Permissions.BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<T>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<T>();
            }
            return status == PermissionStatus.Granted;
        }
    }
}
