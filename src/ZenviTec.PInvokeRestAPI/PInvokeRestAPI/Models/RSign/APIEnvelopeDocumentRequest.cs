using Newtonsoft.Json;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Document needs to be uploaded to source first and can get corresponding sourceLocation
    /// and send along to the document upload api to attach along with draft/envelope or template.
    /// </summary>
    public class APIEnvelopeDocumentRequest
    {
        #region Public properties
        ///<summary>
        /// Gets or Sets Name
        /// </summary> 
        [JsonProperty("docName")]
        public string Name { get; set; }

        ///<summary>
        /// Gets or Sets FileExtension
        /// </summary> 
        [JsonProperty("fileExtension")]
        public string FileExtension { get; set; }

        /// <summary>
        /// Used if send attachment true
        /// </summary>
        [JsonProperty("documentBase64Data")]
        public string DocumentBase64Data { get; set; }
        ///<summary>
        /// Gets or Sets SourceLocation
        /// </summary> 
        [JsonProperty("sourceLocation")]
        public string SourceLocation { get; set; }

        ///<summary>
        /// Gets or Sets DocumentSource
        /// </summary> 
        [JsonProperty("DocumentSource")]
        public string DocumentSource { get; set; }
        ///<summary>
        /// Gets or Sets IsDocumentUploadedToSource
        /// </summary> 
        [JsonProperty("isDocumentUploadedToSource")]
        public bool IsDocumentUploadedToSource { get; set; }
        ///<summary>
        /// Gets or Sets IsNewDocumentUpload
        /// </summary> 
        [JsonProperty("isNewDocumentUpload")]
        public bool IsNewDocumentUpload { get; set; }
        ///<summary>
        /// Gets or Sets IsUploadBefore
        /// </summary> 
        [JsonProperty("isUploadBefore")]
        public bool IsUploadBefore { get; set; }
        ///<summary>
        /// Gets or Sets Order
        /// </summary> 
        [JsonProperty("order")]
        public int? Order { get; set; }
        #endregion
    }
}
