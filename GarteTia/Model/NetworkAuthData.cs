/*
 * An account's id, name and email address.
 */
namespace GarteTia.Model
{
    public class NetworkAuthData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
