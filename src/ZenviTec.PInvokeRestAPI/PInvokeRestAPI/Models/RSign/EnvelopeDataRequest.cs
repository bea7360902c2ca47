using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// This is used for the final Save call to actually use API to save envelope and send and email.
    /// </summary>
    public class EnvelopeDataRequest
    {
        #region Public properties

        ///<summary>
        /// Gets or Sets EnvelopeId
        /// </summary> 
        [JsonProperty("envelopeID")]
        public Guid EnvelopeId { get; set; }

        ///<summary>
        /// Gets or Sets TemplateId
        /// </summary> 
        [JsonProperty("templateID")]
        public Guid TemplateId { get; set; }

        ///<summary>
        /// Gets or Sets IPAddress
        /// </summary> 
        [JsonProperty("ipAddress")]
        public string IPAddress { get; set; }
        ///<summary>
        /// Gets or Sets RecipientList
        /// </summary> 
        [JsonProperty("recipientDetailsList")]
        public List<RecipientDetails> RecipientList { get; set; }

        ///<summary>
        /// Gets or Sets Documents
        /// </summary> 
        [JsonProperty("documents")]
        public List<APIEnvelopeDocumentRequest> Documents { get; set; }

        ///<summary>
        /// Gets or Sets Subject
        /// </summary> 
        [JsonProperty("subject")]
        public string Subject { get; set; }


        ///<summary>
        /// Gets or Sets Body
        /// </summary> 
        [JsonProperty("body")]
        public string Body { get; set; }

        ///<summary>
        /// Gets or Sets AuthToken
        /// </summary> 
        [JsonProperty("authToken")]
        public string AuthToken { get; set; }

        ///<summary>
        /// Gets or Sets UserEmail
        /// </summary> 
        [JsonProperty("userEmail")]
        public string UserEmail { get; set; }

        ///<summary>
        /// Gets or Sets IsSequenceCheck
        /// </summary> 
        [JsonProperty("isSequenceCheck")]
        public bool IsSequenceCheck { get; set; }

        /// <summary>
        /// Used to identify we are sending template or envelope. True if we are sending template
        /// </summary>
        [JsonProperty("isTemplate")]
        public bool? IsTemplate { get; set; }


        #endregion
    }
}
