using Newtonsoft.Json;
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Represents a document details linked to envelopeId
    /// </summary>
    public class DocumentDetails
    {
        /// <summary>
        /// Gets or Sets ID
        /// </summary>
        [JsonProperty("id")]
        public Guid ID { get; set; }
        /// <summary>
        /// Gets or Sets DocumentName
        /// </summary>
        [JsonProperty("docName")]
        public string DocumentName { get; set; }
        /// <summary>
        /// Gets or Sets EnvelopeID
        /// </summary>
        [JsonProperty("envelopeID")]
        public Guid EnvelopeID { get; set; }
        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [JsonProperty("order")]
        public short? Order { get; set; }
        /// <summary>
        /// Gets or Sets UploadedDateTime
        /// </summary>
        [JsonProperty("uploadedDateTime")]
        public DateTime UploadedDateTime { get; set; }
        /// <summary>
        /// Gets or Sets FileSize
        /// </summary>
        [JsonProperty("fileSize")]
        public string FileSize { get; set; }
        /// <summary>
        /// Gets or Sets DocumentSource
        /// </summary>
        [JsonProperty("documentSource")]
        public string DocumentSource { get; set; }
        /// <summary>
        /// Gets or Sets ActionType
        /// </summary>
        [JsonProperty("actionType")]
        public string ActionType { get; set; }
        /// <summary>
        /// Gets or Sets TemplateID
        /// </summary>
        [JsonProperty("templateID")]
        public Guid? TemplateID { get; set; }


        /// <summary>
        /// Gets or Sets DocSourceValue
        /// </summary>
        [JsonProperty("docSourceValue")]
        public string DocSourceValue { get; set; }

        /// <summary>
        /// Gets or Sets SourceLocation
        /// </summary>
        [JsonProperty("sourceLocation")]
        public string SourceLocation { get; set; }
    }
}
