using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Envelope or template data as returned inside the envelope details response. The JSON names
    /// are fixed by the service, including the spelling "createdDatetTime", and must not be
    /// corrected, or the values will stop binding.
    /// </summary>
    public class EnvelopeDetails
    {
        #region Public properties
        ///<summary>
        /// Gets or Sets EnvelopeID
        /// </summary>
        [JsonProperty("envelopeID")]
        public Guid EnvelopeID { get; set; }
        ///<summary>
        /// Gets or Sets EnvelopeCode
        /// </summary> 
        [JsonProperty("envelopeCode")]
        public string EnvelopeCode { get; set; }
        ///<summary>
        /// Gets or Sets UserID
        /// </summary> 
        [JsonProperty("userId")]
        public Guid UserID { get; set; }
        ///<summary>
        /// Gets or Sets Subject
        /// </summary> 
        [JsonProperty("subject")]
        public string Subject { get; set; }
        ///<summary>
        /// Gets or Sets Message
        /// </summary> 
        [JsonProperty("message")]
        public string Message { get; set; }
        ///<summary>
        /// Gets or Sets IsSequenceCheck
        /// </summary> 
        [JsonProperty("isSequenceCheck")]
        public bool IsSequenceCheck { get; set; }
        /// <summary>
        /// Gets or Sets TemplateCode
        /// </summary>
        [JsonProperty("templateCode")]
        public int TemplateCode { get; set; }

        ///<summary>
        /// Gets or Sets DocumentDetails
        /// </summary> 
        [JsonProperty("documentDetailsList")]
        public List<DocumentDetails> DocumentDetails { get; set; }
        ///<summary>
        /// Gets or Sets RecipientList
        /// </summary> 
        [JsonProperty("recipientDetailsList")]
        public List<RecipientDetails> RecipientList { get; set; }
        ///<summary>
        /// Gets or Sets RoleList
        /// </summary> 
        [JsonProperty("roleDetailsList")]
        public List<RoleDetails> RoleList { get; set; }

        ///<summary>
        /// Gets or Sets EDisplayCode
        /// </summary> 
        [JsonProperty("eDisplayCode")]
        public string EDisplayCode { get; set; }

        ///<summary>
        /// Gets or Sets IsTemplateEditable
        /// </summary> 
        [JsonProperty("isTemplateEditable")]
        public bool IsTemplateEditable { get; set; }

        /// <summary>
        /// Gets or Sets TemplateName. 
        /// </summary> 
        [JsonProperty("templateName")]
        public string TemplateName { get; set; }
        /// <summary>
        /// Gets or Sets TemplateDescription 
        /// </summary> 
        [JsonProperty("templateDescription")]
        public string TemplateDescription { get; set; }

        ///<summary>
        /// Gets or Sets IsRuleEditable
        /// </summary> 
        [JsonProperty("isRuleEditable")]
        public bool? IsRuleEditable { get; set; }


        ///<summary>
        /// Gets or Sets CreatedDateTime
        /// </summary> 
        [JsonProperty("createdDatetTime")]
        public DateTime CreatedDateTime { get; set; }


        ///<summary>
        /// Gets or Sets ModifiedDatetTime
        /// </summary> 
        [JsonProperty("modifiedDatetime")]
        public DateTime ModifiedDatetTime { get; set; }
        #endregion

    }
}
