/*
 * Holds the deserialized JSON reply of the forgot-password request: status fields as strings, plus
 * lists of message entries and of code and description pairs.
 */
using System.Collections.Generic;

namespace BradeLix.PInvokeRestAPI.Models.RCS
{
    public class RestResponseMessage
    {
        public string Status { get; set; }
        public string StatusCode { get; set; }
        public string StatusText { get; set; }
        public List<Messages> Message { get; set; }
        public List<ResultContents> ResultContent { get; set; }

    }

    public class ResultContents
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
    public class Messages
    {

        public string Message { get; set; }
        public string MessageId { get; set; }
    }
}
