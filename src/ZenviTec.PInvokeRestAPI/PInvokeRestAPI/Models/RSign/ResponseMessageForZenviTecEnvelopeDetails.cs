using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Used to retrieve the envelope details based on envelopeId
    /// </summary>
    public class ResponseMessageForZenviTecEnvelopeDetails
    {
        ///<summary>
        /// Gets or Sets StatusCode
        /// </summary> 
        [JsonProperty("statusCode")]
        public System.Net.HttpStatusCode StatusCode { get; set; }

        ///<summary>
        /// Gets or Sets StatusMessage
        /// </summary> 
        [JsonProperty("statusMessage")]
        public string StatusMessage { get; set; }
        ///<summary>
        /// Gets or Sets Message
        /// </summary> 
        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// Gets or Sets UserDrafts
        /// </summary>
        [JsonProperty("userDrafts")]
        public List<UserDrafts> UserDrafts { get; set; }
        /// <summary>
        /// Gets or Sets envelopeDetails
        /// This is also used to display the envelope information on WinForm Controls.
        /// </summary>
        [JsonProperty("envelopeDetails")]
        public EnvelopeDetails EnvelopeDetails { get; set; }
    }
}
