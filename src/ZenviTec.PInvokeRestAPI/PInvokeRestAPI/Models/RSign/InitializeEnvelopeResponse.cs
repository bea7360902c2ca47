using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// This class represents the response to another web service call and has specific data 
    /// and formatted to visually display at the UI.
    /// </summary>
    public class InitializeEnvelopeResponse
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

        ///<summary>
        /// Gets or Sets EnvelopeId
        /// </summary> 
        [JsonProperty("envelopeId")]
        public Guid EnvelopeId { get; set; }

        ///<summary>
        /// Gets or Sets TemplateId
        /// </summary> 
        [JsonProperty("templateId")]
        public Guid TemplateId { get; set; }
    }
}
