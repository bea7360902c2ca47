/*
 * Result of a template-details request. It carries the HTTP status and messages, the template's
 * envelope identifiers and code, its nested EnvelopeDetails, and several already-encrypted string
 * forms.
 */
using System;
using System.Net;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class ResponseMessageGetTemplateDetails
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The Guid fields are not nullable, so they read Guid.Empty when the payload omits them.
        /// </summary>
        public Guid EnvelopeId { get; set; }
        public int TemplateCode { get; set; }
        public Guid EnvelopeTypeId { get; set; }
        public EnvelopeDetails EnvelopeDetails { get; set; }
        public string EncryptedEnvelopeId { get; set; }
        public string EncryptedTemplateGroupId { get; set; }
        public string EncryptedQueryString { get; set; }
        public string FileReviewTemplateNames { get; set; }
    }
}
