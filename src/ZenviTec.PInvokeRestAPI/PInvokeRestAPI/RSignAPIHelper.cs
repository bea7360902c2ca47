/*
 * Wraps the signing service's REST API in blocking calls: creating a draft envelope or template
 * id, uploading documents, listing and reading templates and rules, sending an envelope from one,
 * and checking or loading envelopes. Each public method builds its own HttpClient, points it at
 * the base URL from GetRSignLink, asks for JSON, and puts the caller's token in an AuthToken
 * header. It then sends the request, waits on .Result, reads the whole body and deserializes it
 * with Newtonsoft.Json. Each method logs through a new APILogger built from the static logPath and
 * logLevel. Failures are turned into return values: an empty string, false, or a response whose
 * StatusCode is NoContent and whose Message holds the exception text. InitializeEnvelope returns
 * the id as text, and the upload requests handed to UploadMultiLocalDocument carry an EnvelopeId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Helpers;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using BradeLix.PInvokeRestAPI.Helpers;
using Newtonsoft.Json;
using ZenviTec.PInvokeRestAPI.Models.Enum;

namespace ZenviTec.PInvokeRestAPI
{
    public class RSignAPIHelper
    {
        /// <summary>
        /// Log file path shared by every instance because it is static; it starts as a file in the
        /// user's temp folder until a constructor replaces it.
        /// </summary>
        public static string logPath = Path.Combine(Path.GetTempPath(), "MinoZo.APIPrintDriverApplication.txt");
        /// <summary>
        /// Shared log level, DEBUG until a constructor sets it; every method reads it when it
        /// creates its logger.
        /// </summary>
        public static APILogLevels logLevel = APILogLevels.DEBUG;

        public static APILogger Logger;

        /// <summary>
        /// Writes both static fields rather than instance state, so the most recently constructed
        /// helper sets the log file and level for all helpers in the process.
        /// </summary>
        public RSignAPIHelper(string LogPathName, APILogLevels loglevel)
        {
            logPath = LogPathName;
            logLevel = loglevel;
        }


        /// <summary>
        /// Returns the new draft id as a string, or string.Empty on a non-200 reply or any
        /// exception, so callers must test for empty. When type equals SendToNewEnvelope the
        /// envelope initialize endpoint is called and EnvelopeId is returned. Any other value calls
        /// the template initialize endpoint and returns TemplateId.
        /// </summary>
        public string InitializeEnvelope(string token,int type,string IPAddress)
        {
            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"InitializeEnvelope for type {type}",
                "RSignAPIHelper.cs",nameof(InitializeEnvelope));
            try
            {
                // The client is disposed when the call finishes, so no connection or header state
                // carries over to the next call.
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);
                    

                    // Only IpAddress changes from call to call. Date format, expiry type, the
                    // password flags (off, with null passwords), signer attachments (on), culture
                    // and created source are fixed for every draft.
                    StringContent content =
                        new StringContent(JsonConvert.SerializeObject(new InitializeEnvelopeRequest()
                            {
                                DateFormatID = "E3DAD8D9-E16F-40F5-B112-BBA204538136",
                                ExpiryTypeID = "EE01FD0A-B72E-4F62-B434-7081DB5BB1DB",
                                PasswordRequiredToSign = false,
                                PasswordRequiredToOpen = false,
                                PasswordToSign = null,
                                PasswordToOpen = null,
                                IsTransparencyDocReq = false,
                                IsSignerAttachFileReq = true,
                                IpAddress = IPAddress,
                                CultureInfo = "en-us",
                                CreatedSource = "ZenviTec"
                            }), Encoding.UTF8,
                            "application/json");


                    // Must use the same type test as the return at the end, so the id that is read
                    // matches the endpoint that made it.
                    var endpoint = type == APIConstants.PrintActions.SendToNewEnvelope ? APIConstants.Endpoint.RSign.Envelope.InitializeEnvelope :
                        APIConstants.Endpoint.RSign.Template.InitializeTemplate;

                   

                    // .Result blocks the calling thread until the reply arrives. A network failure
                    // surfaces as an exception and ends in the catch below.
                    HttpResponseMessage response = client.PostAsync(
                        endpoint,content).Result;

                    // The body is read before the status check so that a failing reply's message
                    // can still be deserialized and logged.
                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);

                    // If the body does not deserialize, the exception lands in the catch and the
                    // method returns an empty string.
                    InitializeEnvelopeResponse responseEnvelope = JsonConvert.DeserializeObject<InitializeEnvelopeResponse>(reader.ReadToEnd());
                    logger.Log(APILogLevels.TRACE, $"EnvelopeId is {(type == APIConstants.PrintActions.SendToNewEnvelope ? responseEnvelope.EnvelopeId : responseEnvelope.TemplateId)}",
                        "RSignAPIHelper.cs", nameof(InitializeEnvelope));
                  

                    // The HTTP status, not the statusCode field in the body, decides success here.
                    // Any code other than 200 logs the service's message and returns empty.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        logger.Log(APILogLevels.ERROR, $"{responseEnvelope.Message}",
                            "RSignAPIHelper.cs", nameof(InitializeEnvelope));

                        return string.Empty;
                    }

                    // Convert.ToString on a Guid gives the hyphenated 36-character form, such as
                    // the text a caller would pass back in later requests.
                    if (type == APIConstants.PrintActions.SendToNewEnvelope)
                     return Convert.ToString(responseEnvelope.EnvelopeId);

                    return Convert.ToString(responseEnvelope.TemplateId);
                }
            }
            catch (Exception e)
            {
                // Logs the full exception, stack included, and returns the same empty-string
                // failure value as a non-200 reply.
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(InitializeEnvelope));
                return string.Empty;
            }



        }


       
    
        /// <summary>
        /// Sends the whole request list as one JSON array in a single POST. The list must hold at
        /// least one item: its first EnvelopeId is logged before the try block, so an empty or null
        /// list throws to the caller instead of returning a failure response. When type equals
        /// CreateNewTemplate the template upload endpoint is used. Any other type uses the document
        /// upload endpoint.
        /// </summary>
        public UploadLocalDocumentResponse UploadMultiLocalDocument(string token,
            List<UploadLocalDocumentRequest> uploadLocalDocumentRequest,int type)
        {
            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"UploadLocalDocument for envelopeId {(uploadLocalDocumentRequest[0].EnvelopeId)}",
                "RSignAPIHelper.cs", "UploadLocalDocument");

            try
            {

                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);
                    
                      StringContent content =
                        new StringContent(JsonConvert.SerializeObject(uploadLocalDocumentRequest), Encoding.UTF8,
                            "application/json");


                    var endpoint = type == APIConstants.PrintActions.CreateNewTemplate ? APIConstants.Endpoint.RSign.Template.UploadMultiLocalDocument :
                        APIConstants.Endpoint.RSign.Document.UploadMultiLocalDocument;


                    HttpResponseMessage response = client.PostAsync(
                        endpoint, content).Result;

                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);

                    UploadLocalDocumentResponse responseEnvelopeDocument =
                        JsonConvert.DeserializeObject<UploadLocalDocumentResponse>(reader.ReadToEnd());

                    // Success is judged by the statusCode field inside the body, not the HTTP
                    // status. The parsed response is returned either way, so callers must check
                    // StatusCode themselves.
                    if (responseEnvelopeDocument.StatusCode == System.Net.HttpStatusCode.OK)
                        logger.Log(APILogLevels.TRACE, $"Document is uploaded ",
                            "RSignAPIHelper.cs", "UploadMultiLocalDocument");
                    else
                        logger.Log(APILogLevels.ERROR, $"{responseEnvelopeDocument.StatusCode} {responseEnvelopeDocument.StatusMessage} " +
                            $" {responseEnvelopeDocument.Message} ",
                            "RSignAPIHelper.cs", "UploadMultiLocalDocument");

                    return responseEnvelopeDocument;
                }

            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", "UploadLocalDocument");
                
                // A thrown exception becomes a NoContent response carrying the full exception
                // text, so callers handle a failure the same way as a rejected upload.
                return new UploadLocalDocumentResponse()
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent,
                    Message = e.ToString()
                };
            }
        }

        /// <summary>
        /// A custom server URL from the registry takes priority whenever it is non-null. Otherwise
        /// the Server registry value picks the URL, and a missing value counts as Production. For
        /// example, Staging gives the stage URL, and any value other than Production or Staging
        /// falls through to the demo URL.
        /// </summary>
        private string GetRSignLink()
        {
            var customServerUrl = RegistryHelper.ReadCustomServerUrl();
            if (customServerUrl != null)
                return customServerUrl;
            ServerType serverType = (ServerType)(RegistryHelper.ReadRegistry("Server") ?? ServerType.Production);
            switch (serverType)
            {
                case ServerType.Production:
                    return APIConstants.APIUrls.RSign_Prod;
                case ServerType.Staging:
                    return APIConstants.APIUrls.RSign_Stage;
                default:
                    return APIConstants.APIUrls.RSign_Demo;

            }
        }

        #region Template


        /// <summary>
        /// Posts a request body that carries only the user's email. It returns the parsed lists of
        /// templates and rules, or a NoContent response holding the exception text.
        /// </summary>
        public TemplateListResponse GetTemplateAndRuleList(string token,string userEmail)
        {

            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"GetTemplateAndRuleList for userEmail {userEmail}",
                "RSignAPIHelper.cs", nameof(GetTemplateAndRuleList));
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);
                    StringContent content =
                        new StringContent(JsonConvert.SerializeObject(new DashboardRequestEntity()
                        {
                            UserEmail = userEmail
                        }),Encoding.UTF8, "application/json"
                           );

                    HttpResponseMessage response = client.PostAsync(
                        APIConstants.Endpoint.RSign.Dashboard.GetTemplateRuleDictionary, content).Result;

                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);


                     TemplateListResponse templateResponse = JsonConvert.DeserializeObject<TemplateListResponse>(reader.ReadToEnd());

                    // A non-200 reply is logged as an error but still returned, so the caller
                    // decides what to do with its Message.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                      logger.Log(APILogLevels.ERROR, $"{templateResponse.Message}",
                                    "RSignAPIHelper.cs", nameof(GetTemplateAndRuleList));
                    
                    // When Data is present, the four list counts (templates, rules, master
                    // templates, master rules) go into the trace log. Otherwise only the message
                    // is logged.
                    if (templateResponse.Data != null)
                        logger.Log(APILogLevels.TRACE, $"{templateResponse.Message}" + $", TemplateCount= {templateResponse.Data.templates.Count}" +
                            $", Rules Count= {templateResponse.Data.rules.Count}" +
                            $", Master Template Count= {templateResponse.Data.masterTemplates.Count}" +
                            $", Master Rules Count= {templateResponse.Data.masterRules.Count}",
                                    "RSignAPIHelper.cs", nameof(GetTemplateAndRuleList));
                    else
                        logger.Log(APILogLevels.TRACE, $"{templateResponse.Message}",
                                   "RSignAPIHelper.cs", nameof(GetTemplateAndRuleList));

                    return templateResponse;
                    
                }
            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(GetTemplateAndRuleList));
                return new TemplateListResponse()
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent,
                    Message = e.ToString()
                };
            }

        }

        /// <summary>
        /// Uses GET with the template id appended straight onto the endpoint path in hyphenated
        /// Guid form. Success is then judged by the statusCode field in the body.
        /// </summary>
        public ResponseMessageGetTemplateDetails GetTemplateDetails(string token, string userEmail, Guid templateId)
        {
            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"GetTemplateDetails for userEmail {userEmail}, templateId {templateId}",
                "RSignAPIHelper.cs", nameof(GetTemplateDetails));
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);
                    HttpResponseMessage response = client.GetAsync($"{APIConstants.Endpoint.RSign.Template.GetTemplateDetails}{templateId.ToString()}").Result;

                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);


                    ResponseMessageGetTemplateDetails templateResponse = JsonConvert.DeserializeObject<ResponseMessageGetTemplateDetails>(reader.ReadToEnd());

                    if (templateResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        logger.Log(APILogLevels.TRACE, $"Template details loaded for templateId {templateId}",
                                    "RSignAPIHelper.cs", nameof(GetTemplateDetails));
                    else
                        logger.Log(APILogLevels.TRACE, $"{templateResponse.StatusCode} {templateResponse.StatusMessage} " +
                            $" {templateResponse.Message}",
                                    "RSignAPIHelper.cs", nameof(GetTemplateDetails));
                    return templateResponse;

                }
            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(GetTemplateDetails));
                // A thrown exception becomes a NoContent response carrying the full exception
                // text, the same failure shape as the other lookup methods.
                return new ResponseMessageGetTemplateDetails()
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent,
                    Message = e.ToString()
                };
            }
        }



        /// <summary>
        /// The token comes from template.AuthToken, not from a separate parameter, and the whole
        /// TemplateDataRequest is serialized as the body. TemplateType decides the endpoint by an
        /// exact, case-sensitive match. "Rule" or "MasterRule" uses the send-from-rule endpoint,
        /// while anything else, such as "rule" or null, uses the send-from-template endpoint.
        /// </summary>
        public ResponseMessageForSendEnvelope SendEnvelopeFromTemplateOrRule(TemplateDataRequest template,string TemplateType)
        {
            APILogger logger = new APILogger(logPath,logLevel);
            logger.Log(APILogLevels.TRACE, $"SendEnvelopeFromTemplateOrRule for TemplateType {TemplateType}",
                "RSignAPIHelper.cs",nameof(SendEnvelopeFromTemplateOrRule));

            try
            {

                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", template.AuthToken);
                    
                    StringContent content =
                        new StringContent(JsonConvert.SerializeObject(template), Encoding.UTF8,
                            "application/json");


                    var endpoint = TemplateType == "Rule" || TemplateType == "MasterRule" ? APIConstants.Endpoint.RSign.Envelope.SendEnvelopeFromRule :
                        APIConstants.Endpoint.RSign.Envelope.SendEnvelopeFromTemplate;


                    HttpResponseMessage response = client.PostAsync(
                        endpoint, content).Result;

                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);


                    ResponseMessageForSendEnvelope envelopeResponse =
                        JsonConvert.DeserializeObject<ResponseMessageForSendEnvelope>(reader.ReadToEnd());

                    // Success is read from the statusCode field in the body, and the reply is
                    // returned whether or not it succeeded.
                    if (envelopeResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        logger.Log(APILogLevels.TRACE, $"Envelope is sent " + envelopeResponse.EnvelopeId, "RSignAPIHelper.cs", nameof(SendEnvelopeFromTemplateOrRule));
                    else
                        logger.Log(APILogLevels.TRACE, $"{envelopeResponse.StatusCode} {envelopeResponse.StatusMessage} " +
                                   $" {envelopeResponse.Message}",
                                                   "RSignAPIHelper.cs", nameof(SendEnvelopeFromTemplateOrRule));
                    return envelopeResponse;
                }

            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(SendEnvelopeFromTemplateOrRule));

                // Unlike the upload and template lookups, only the exception's Message is returned
                // here, not its full text with the stack.
                return new ResponseMessageForSendEnvelope()
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent,
                    Message = e.Message
                };
            }
        }

        #endregion

        #region Envelope

        /// <summary>
        /// Checks only the HTTP status and never reads the body. The result is true only for a 200
        /// reply; any other status or an exception gives false.
        /// </summary>
        public bool GetEnvelopeStatus(string token, string envelopeId)
        {
            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"GetEnvelopeStatus for envelopeId {envelopeId}",
                "RSignAPIHelper.cs", nameof(GetEnvelopeStatus));

            // Declared outside the try so the catch can return it, still false, when the request
            // throws.
            bool isEnvelopeValid = false;
            try
            {

                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);

                    // The envelope id is appended to the endpoint path as given, with no
                    // formatting or check.
                    HttpResponseMessage response = client.GetAsync(
                        APIConstants.Endpoint.RSign.Envelope.GetEnvelopeStatus+envelopeId).Result;

                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        isEnvelopeValid = false;
                    }
                    else
                    {
                        isEnvelopeValid = true;
                    }
                    logger.Log(APILogLevels.TRACE, $"{response.StatusCode} Envelope is valid - {isEnvelopeValid} ",
                        "RSignAPIHelper.cs", nameof(GetEnvelopeStatus));


                    return isEnvelopeValid;
                }

            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(GetEnvelopeStatus));
                return isEnvelopeValid;
            }
        }


        /// <summary>
        /// Loads the envelope details and the user's drafts for one envelope id, and returns the
        /// parsed reply even when its HTTP status is not 200.
        /// </summary>
        public ResponseMessageForZenviTecEnvelopeDetails GetZenviTecEnvelopeDetails(string token, string envelopeId)
        {
            APILogger logger = new APILogger(logPath, logLevel);
            logger.Log(APILogLevels.TRACE, $"GetZenviTecEnvelopeDetails for envelopeId {envelopeId}",
                "RSignAPIHelper.cs", nameof(GetEnvelopeStatus));
            try
            {

                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(GetRSignLink());
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("AuthToken", token);

                    // A null or empty id is replaced by the empty Guid's text, so the request path
                    // still ends in a Guid-shaped segment instead of the bare endpoint.
                    if (string.IsNullOrEmpty(envelopeId))
                        envelopeId = Convert.ToString(Guid.Empty);

                    HttpResponseMessage response = client.GetAsync(
                        $"{APIConstants.Endpoint.RSign.Envelope.GetZenviTecEnvelopeDetails}{envelopeId}").Result;

                    StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result);

                    ResponseMessageForZenviTecEnvelopeDetails envelopeResponse =
                        JsonConvert.DeserializeObject<ResponseMessageForZenviTecEnvelopeDetails>(reader.ReadToEnd());

                    // Here the HTTP status, not the body's statusCode field, decides whether the
                    // service's message is logged as an error.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        logger.Log(APILogLevels.ERROR, $"{envelopeResponse.Message}" ,
                            "RSignAPIHelper.cs", nameof(GetZenviTecEnvelopeDetails));

                    // A reply without a userDrafts list is logged as a draft count of 0 instead of
                    // throwing.
                    logger.Log(APILogLevels.TRACE, $"{response.StatusCode} Draft count is  - {envelopeResponse.UserDrafts?.Count ?? 0} ",
                                            "RSignAPIHelper.cs", nameof(GetZenviTecEnvelopeDetails));

                    return envelopeResponse;
                }

            }
            catch (Exception e)
            {
                logger.Log(APILogLevels.ERROR, $"{e.ToString()}",
                    "RSignAPIHelper.cs", nameof(GetZenviTecEnvelopeDetails));
                // An exception becomes a NoContent response whose Message is the exception's short
                // message, with EnvelopeDetails and UserDrafts left null.
                return new ResponseMessageForZenviTecEnvelopeDetails()
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent,
                    Message = e.Message
                };
            }
        }



        #endregion
    }
}
