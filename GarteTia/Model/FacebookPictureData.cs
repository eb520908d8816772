/*
 * Innermost part of Graph's picture object, holding the picture URL.
 */
using Newtonsoft.Json;

namespace GarteTia.Model
{
    public class FacebookPictureData
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
