using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Request body for sending an envelope from a template or rule. AuthToken is serialized with
    /// the body and is also copied into the AuthToken header. Recipients are given per role through
    /// TemplateRoleRecipientMapping, not as a plain recipient list.
    /// </summary>
    public class TemplateDataRequest
    {
        #region Public properties

        /// <summary>
        /// This is nullable if its zenvitec.
       /// </summary>
        [JsonProperty("templateID")]
        public Guid? TemplateID { get; set; }
        /// <summary>
        /// IPAddress of the user. if blank sending empty.
        /// </summary>
        [JsonProperty("ipAddress")]
        public string IPAddress { get; set; }
        /// <summary>
        /// Blank guid id for envelope id
        /// </summary>
        [JsonProperty("docID")]
        public Guid DocID { get; set; }

        /// <summary>
        /// For the template all recipient details is stored on roles id
        /// </summary>
        [JsonProperty("tRoleRMapping")]
        public List<TemplateRoleBasicInfo> TemplateRoleRecipientMapping { get; set; }

        ///<summary>
        /// Gets or Sets DOCUMENTS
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
        /// Gets or Sets SignInSequence
        /// </summary> 
        [JsonProperty("signInSequence")]
        public bool SignInSequence { get; set; }

        /// <summary>
        /// Send ZENVITEC em client name as the source
        /// </summary>
        [JsonProperty("createdSource")]
        public string CreatedSource { get; set; }

        #endregion
    }
}
