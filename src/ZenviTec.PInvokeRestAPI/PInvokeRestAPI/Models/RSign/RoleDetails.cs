using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// A role defined on a template. TemplateID is not nullable here, unlike on recipients, so
    /// roles are always read in the context of a template.
    /// </summary>
    public class RoleDetails
    {
        #region Public properties
        ///<summary>
        /// Gets or Sets ID
        /// </summary> 
        [JsonProperty("id")]
        public Guid ID { get; set; }
        ///<summary>
        /// Gets or Sets TemplateID
        /// </summary> 
        [JsonProperty("templateID")]
        public Guid TemplateID { get; set; }
        ///<summary>
        /// Gets or Sets RoleName
        /// </summary> 
        [JsonProperty("roleName")]
        public string RoleName { get; set; }
        ///<summary>
        /// Gets or Sets RoleTypeID
        /// </summary> 
        [JsonProperty("roleTypeID")]
        public Guid RoleTypeID { get; set; }
        ///<summary>
        /// Gets or Sets Order
        /// </summary> 
        [JsonProperty("order")]
        public int? Order { get; set; }
        ///<summary>
        /// Gets or Sets CreatedDateTime
        /// </summary> 
        [JsonProperty("createdDateTime")]
        public DateTime CreatedDateTime { get; set; }
        ///<summary>
        /// Gets or Sets RoleType
        /// </summary> 
        [JsonProperty("roleType")]
        public string RoleType { get; set; }
        #endregion
    }
}
