using Newtonsoft.Json;

namespace GarteTia.Model
{
    /// <summary>
    /// Graph's "picture": { "data": { "url": ... } }; ToString gives the url.
    /// </summary>
    public class FacebookPicture
    {
        [JsonProperty("data")]
        public FacebookPictureData Data { get; set; }

        public override string ToString()
        {
            return Data?.Url ?? string.Empty;
        }
    }
}
