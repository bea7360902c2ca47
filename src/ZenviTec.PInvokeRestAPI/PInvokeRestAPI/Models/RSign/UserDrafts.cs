using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// One draft of the current user, listed in the envelope details response. EnvelopeCode and
    /// TemplateCode are nullable, so a draft may carry either one, both or neither.
    /// FormattedCreatedDate is ready-made display text.
    /// </summary>
    public class UserDrafts
    {
        ///<summary>
        /// Gets or Sets DraftID
        /// </summary> 
        [JsonProperty("draftID")]
        public Guid DraftID { get; set; }
        ///<summary>
        /// Gets or Sets EnvelopeHashID
        /// </summary> 
        [JsonProperty("envelopeHashID")]
        public string EnvelopeHashID { get; set; }
        /// <summary>
        /// Gets or Sets EnvelopeCode
        /// </summary>
        [JsonProperty("envelopeCode")]
        public int? EnvelopeCode { get; set; }
        /// <summary>
        /// Gets or Sets TemplateCode
        /// </summary>
        [JsonProperty("templateCode")]
        public int? TemplateCode { get; set; }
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
        /// Gets or Sets CreationDate
        /// </summary> 
        [JsonProperty("creationDate")]
        public DateTime CreationDate { get; set; }
        ///<summary>
        /// Gets or Sets FormattedCreatedDate
        /// </summary> 
        [JsonProperty("formattedCreatedDate")]
        public string FormattedCreatedDate { get; set; }
        ///<summary>
        /// Gets or Sets DateFormatID
        /// </summary> 
        [JsonProperty("dateFormatID")]
        public Guid? DateFormatID { get; set; }
        ///<summary>
        /// Gets or Sets EDisplayCode
        /// </summary> 
        [JsonProperty("eDisplayCode")]
        public string EDisplayCode { get; set; }

    }
}
