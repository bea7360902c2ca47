/*
 * Response carrying four Guid-to-name maps: templates, rules, and their master counterparts.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class TemplateListResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string Message { get; set; }
        public TemplateOrRuleList Data { get; set; }
    }

    public class TemplateOrRuleList
    {
        /// <summary>
        /// These lower-case names must match the payload keys exactly. Any map the payload leaves
        /// out stays null rather than empty.
        /// </summary>
        public Dictionary<Guid, string> templates { get; set; }
        public Dictionary<Guid, string> rules { get; set; }
        public Dictionary<Guid, string> masterTemplates { get; set; }
        public Dictionary<Guid, string> masterRules { get; set; }
    }
}
