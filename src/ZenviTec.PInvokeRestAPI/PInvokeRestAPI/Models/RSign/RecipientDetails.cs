using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// One recipient on an envelope or template. Ids are non-nullable Guids, so a missing value
    /// binds as the all-zero Guid rather than null. Order, CreatedDateTime, TemplateID and
    /// TemplateRoleId may be null.
    /// </summary>
    public class RecipientDetails
    {
        ///<summary>
        /// Gets or Sets ID
        /// </summary> 
        [JsonProperty("id")]
        public Guid ID { get; set; }
        ///<summary>
        /// Gets or Sets EnvelopeID
        /// </summary> 
        [JsonProperty("envelopeID")]
        public Guid EnvelopeID { get; set; }
        ///<summary>
        /// Gets or Sets StatusID
        /// </summary> 
        [JsonProperty("statusID")]
        public Guid StatusID { get; set; }
        ///<summary>
        /// Gets or Sets RecipientName
        /// </summary> 
        [JsonProperty("recipientName")]
        public string RecipientName { get; set; }
        ///<summary>
        /// Gets or Sets OldRecipient
        /// </summary> 
        [JsonProperty("oldRecipient")]
        public string OldRecipient { get; set; }
        ///<summary>
        /// Gets or Sets OldEmail
        /// </summary> 
        [JsonProperty("oldEmail")]
        public string OldEmail { get; set; }
        ///<summary>
        /// Gets or Sets RecipientTypeID
        /// </summary> 
        [JsonProperty("recipientTypeID")]
        public Guid RecipientTypeID { get; set; }
        ///<summary>
        /// Gets or Sets EmailID
        /// </summary> 
        [JsonProperty("emailID")]
        public string EmailID { get; set; }
        ///<summary>
        /// Gets or Sets Order
        /// </summary> 
        [JsonProperty("order")]
        public int? Order { get; set; }
        ///<summary>
        /// Gets or Sets CreatedDateTime
        /// </summary> 
        [JsonProperty("createdDateTime")]
        public DateTime? CreatedDateTime { get; set; }
        ///<summary>
        /// Gets or Sets RecipientType
        /// </summary> 
        [JsonProperty("recipientType")]
        public string RecipientType { get; set; }
        ///<summary>
        /// Gets or Sets IpAddress
        /// </summary> 
        [JsonProperty("ipAddress")]
        public string IpAddress { get; set; }
        ///<summary>
        /// Gets or Sets TemplateID
        /// </summary> 
        [JsonProperty("templateID")]
        public Guid? TemplateID { get; set; }
        ///<summary>
        /// Gets or Sets RecipientCode
        /// </summary> 
        [JsonProperty("recipientCode")]
        public string RecipientCode { get; set; }
        ///<summary>
        /// Gets or Sets TemplateRoleId
        /// </summary> 
        [JsonProperty("templateRoleId")]
        public Guid? TemplateRoleId { get; set; }
        ///<summary>
        /// Gets or Sets VerificationCode
        /// </summary> 
        [JsonProperty("verificationCode")]
        public string VerificationCode { get; set; }

    }
}
