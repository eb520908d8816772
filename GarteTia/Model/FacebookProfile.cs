/*
 * JsonProperty names map Graph's lowercase, underscored fields onto these properties. The picture
 * comes nested, so its URL is read through Picture.ToString, which gives an empty string when the
 * data is missing.
 */
using Newtonsoft.Json;

namespace GarteTia.Model
{
    /// <summary>
    /// The user data Facebook's Graph API returns.
    /// </summary>
    public class FacebookProfile
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("picture")]
        public FacebookPicture Picture { get; set; }
    }
}
