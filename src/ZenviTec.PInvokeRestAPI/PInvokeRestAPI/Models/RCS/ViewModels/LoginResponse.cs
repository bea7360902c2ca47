using Newtonsoft.Json;

namespace ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels
{
    /// <summary>
    /// Token answer of the sign-in services; the access token is what the other calls send.
    /// </summary>
    public class LoginResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Seconds the access token stays valid.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
    }
}
