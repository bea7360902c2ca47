using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Maps one template role to the recipient who fills it. RoleID and TemplateID tie the entry to
    /// the template. RowId is serialized as sent and is not checked for uniqueness here.
    /// </summary>
    public class TemplateRoleBasicInfo
    {
        #region Public properties
        ///<summary>
        /// Gets or Sets ID
        /// </summary> 
        [JsonProperty("rowId")]
        public int RowId { get; set; }
        ///<summary>
        /// Gets or Sets ID
        /// </summary> 
        [JsonProperty("roleID")]
        public Guid RoleID { get; set; }
        ///<summary>
        /// Gets or Sets TemplateID
        /// </summary> 
        [JsonProperty("templateID")]
        public Guid TemplateID { get; set; }
        ///<summary>
        /// Gets or Sets RecipientName
        /// </summary> 
        [JsonProperty("recipientName")]
        public string RecipientName { get; set; }
        ///<summary>
        /// Gets or Sets RecipientEmail
        /// </summary> 
        [JsonProperty("recipientEmail")]
        public string RecipientEmail { get; set; }
        ///<summary>
        /// Gets or Sets RecipientTypeID
        /// </summary> 
        [JsonProperty("recipientTypeID")]
        public Guid RecipientTypeID { get; set; }
        ///<summary>
        /// Gets or Sets Order
        /// </summary> 
        [JsonProperty("order")]
        public int? Order { get; set; }

        ///<summary>
        /// Gets or Sets RoleType
        /// </summary> 
        [JsonProperty("roleType")]
        public string RoleType { get; set; }
        ///<summary>
        /// Gets or Sets CreatedDateTime
        /// </summary> 
        [JsonProperty("createdDateTime")]
        public DateTime CreatedDateTime { get; set; }
        ///<summary>
        /// Gets or Sets RoleName
        /// </summary> 
        [JsonProperty("roleName")]
        public string RoleName { get; set; }
        #endregion
    }
}
