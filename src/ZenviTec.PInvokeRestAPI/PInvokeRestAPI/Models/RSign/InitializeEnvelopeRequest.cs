using Newtonsoft.Json;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Initialize envelope will generate new draft/envelope id into the storage. This need to be sent on each save call.
    /// </summary>
    public class InitializeEnvelopeRequest
    {

        #region Public properties

        /// <summary>
        /// Gets or Sets DateFormatID
        /// </summary> 
        [JsonProperty("dateFormatID")]
        public string DateFormatID { get; set; }

        ///<summary>
        /// Gets or Sets ExpiryTypeID
        /// </summary> 
        [JsonProperty("expiryTypeID")]
        public string ExpiryTypeID { get; set; }
        ///<summary>
        /// Gets or Sets PasswordRequiredToSign
        /// </summary> 
        [JsonProperty("passwordRequiredToSign")]
        public bool PasswordRequiredToSign { get; set; }
        ///<summary>
        /// Gets or Sets PasswordRequiredToOpen
        /// </summary> 
        [JsonProperty("passwordRequiredToOpen")]
        public bool PasswordRequiredToOpen { get; set; }
        ///<summary>
        /// Gets or Sets PasswordToSign
        /// </summary> 
        [JsonProperty("passwordToSign")]
        public string PasswordToSign { get; set; }

        ///<summary>
        /// Gets or Sets PasswordToOpen
        /// </summary> 
        [JsonProperty("passwordToOpen")]
        public string PasswordToOpen { get; set; }

        ///<summary>
        /// Gets or Sets IsTransparencyDocReq
        /// </summary> 
        [JsonProperty("isTransparencyDocReq")]
        public bool IsTransparencyDocReq { get; set; }

        ///<summary>
        /// Gets or Sets IsSignerAttachFileReq
        /// </summary> 
        [JsonProperty("isSignerAttachFileReq")]
        public bool IsSignerAttachFileReq { get; set; }
        ///<summary>
        /// Gets or Sets IPAddress
        /// </summary> 
        [JsonProperty("ipAddress")]
        public string IpAddress { get; set; }
        ///<summary>
        /// Gets or Sets CultureInfo
        /// </summary> 
        [JsonProperty("cultureInfo")]
        public string CultureInfo { get; set; }
        /// <summary>
        /// This should be ZenviTec
        /// </summary>
        [JsonProperty("createdSource")]
        public string CreatedSource { get; set; }


        #endregion
    }
}
