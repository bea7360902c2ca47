/*
 * Upload result with the status and messages, the file name, and the list of document names.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class UploadLocalDocumentResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Nullable, so a failed upload can leave EnvelopeId and DocumentId unset instead of
        /// showing Guid.Empty.
        /// </summary>
        public Guid? EnvelopeId { get; set; }
        public Guid? DocumentId { get; set; }
        public string FileName { get; set; }
        public List<string> DocumentList { get; set; }
    }
}
