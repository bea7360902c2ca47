/*
 * Request body that names several templates by ID for one envelope, along with the client IP
 * address.
 */
using System;
using System.Collections.Generic;
namespace ZenviTec.PInvokeRestAPI.Models.RSign
{
    public class TemplateDataList
    {
        public List<Guid> TemplateID { get; set; }
        public string IPAddress { get; set; }
        public Guid EnvelopeID { get; set; }
        public bool IsHomeDashboard { get; set; }
    }
}
