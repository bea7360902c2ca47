using System;
using System.Net;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    /// <summary>
    /// Answer of sending an envelope from a template or rule.
    /// </summary>
    public class ResponseMessageForSendEnvelope
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string Message { get; set; }
        public Guid EnvelopeId { get; set; }
        public string EnvelopeCode { get; set; }
    }
}
