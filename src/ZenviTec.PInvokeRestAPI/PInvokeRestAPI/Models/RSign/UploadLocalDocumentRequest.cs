/*
 * Request body that uploads one file as Base64 text into an envelope.
 */
using System;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class UploadLocalDocumentRequest
    {
        public string FileName { get; set; }
        public Guid EnvelopeId { get; set; }
        public string DocumentBase64Data { get; set; }
        public string EnvelopeStage { get; set; }
        /// <summary>
        /// Takes one of the APIConstants.PrintActions codes (0 to 4), or null when no action is
        /// given.
        /// </summary>
        public int? PrintActions { get; set; }
    }
}
