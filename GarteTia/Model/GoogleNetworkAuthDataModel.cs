/*
 * A Google account's id, name and picture address.
 */
namespace GarteTia.Model
{
    public class GoogleNetworkAuthDataModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
    }
}
