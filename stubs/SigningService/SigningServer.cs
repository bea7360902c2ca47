// Stand-in for the e-signature service, its sign-in service and its web pages, which cannot be had
// here. It serves, on one base URL, the paths of APIConstants.Endpoint that the library calls, and
// keeps each user's envelopes and templates in memory. Users, templates and rules come from data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BradeLix.PInvokeRestAPI.Models.RCS;
using Newtonsoft.Json;
using ZenviTec.PInvokeRestAPI.Helpers;
using ZenviTec.PInvokeRestAPI.Models.RCS;
using ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using Endpoint = ZenviTec.PInvokeRestAPI.Helpers.APIConstants.Endpoint;

namespace SigningService
{
    public class SigningServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string baseUrl;
        private readonly List<StubUser> users;
        private readonly Dictionary<string, StubUser> tokens = new Dictionary<string, StubUser>();
        private readonly object sync = new object();
        private int nextEnvelopeCode = 1000;

        public SigningServer(string url, string dataFile)
        {
            baseUrl = url.TrimEnd('/') + "/";
            listener.Prefixes.Add(baseUrl);
            users = JsonConvert.DeserializeObject<StubData>(File.ReadAllText(dataFile)).Users;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath.Substring(new Uri(baseUrl).AbsolutePath.Length);
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (sync)
                {
                    Route(context, path, body);
                }
            }
            catch (Exception ex)
            {
                Reply(context, 500, new { statusCode = 500, message = ex.Message });
            }
        }

        private void Route(HttpListenerContext context, string path, string body)
        {
            if (Is(path, Endpoint.RCS.Token))
                Token(context, body);
            else if (Is(path, Endpoint.RCS.RSignUserInfo))
                UserInfo(context);
            else if (Is(path, Endpoint.RSign.Authentication.AuthenticateUser))
                AuthenticateUser(context, body);
            else if (Is(path, Endpoint.RSign.Account.ForgotPassword))
                ForgotPassword(context, body);
            else if (Is(path, "Account/RSignDetailsEncr"))
                LaunchUrl(context);
            else if (Is(path, "Account/RSignDetails"))
                EnvelopePage(context);
            else
            {
                StubUser user = FindUser(context.Request.Headers["AuthToken"]);
                if (user == null)
                    Reply(context, 401, new { statusCode = HttpStatusCode.Unauthorized, message = "The token is not valid." });
                else
                    RouteEnvelopeService(context, path, body, user);
            }
        }

        private void RouteEnvelopeService(HttpListenerContext context, string path, string body, StubUser user)
        {
            if (Is(path, Endpoint.RSign.Envelope.InitializeEnvelope))
                Initialize(context, user, false);
            else if (Is(path, Endpoint.RSign.Template.InitializeTemplate))
                Initialize(context, user, true);
            else if (Is(path, Endpoint.RSign.Document.UploadMultiLocalDocument))
                Upload(context, user, body, false);
            else if (Is(path, Endpoint.RSign.Template.UploadMultiLocalDocument))
                Upload(context, user, body, true);
            else if (Is(path, Endpoint.RSign.Dashboard.GetTemplateRuleDictionary))
                TemplateRuleDictionary(context, user);
            else if (Is(path, Endpoint.RSign.Envelope.SendEnvelopeFromTemplate))
                SendFromTemplateOrRule(context, user, body, "Template", "TemplateMaster");
            else if (Is(path, Endpoint.RSign.Envelope.SendEnvelopeFromRule))
                SendFromTemplateOrRule(context, user, body, "Rule", "MasterRule");
            else if (StartsWith(path, Endpoint.RSign.Template.GetTemplateDetails))
                TemplateDetails(context, user, IdAfter(path, Endpoint.RSign.Template.GetTemplateDetails));
            else if (StartsWith(path, Endpoint.RSign.Envelope.GetEnvelopeStatus))
                EnvelopeStatus(context, user, IdAfter(path, Endpoint.RSign.Envelope.GetEnvelopeStatus));
            else if (StartsWith(path, Endpoint.RSign.Envelope.GetZenviTecEnvelopeDetails))
                EnvelopeDetails(context, user, IdAfter(path, Endpoint.RSign.Envelope.GetZenviTecEnvelopeDetails));
            else
                Reply(context, 404, new { statusCode = HttpStatusCode.NotFound, message = "Unknown path " + path });
        }

        #region Sign-in

        private void Token(HttpListenerContext context, string body)
        {
            var form = body.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            string grantType, username, password;
            form.TryGetValue("grant_type", out grantType);
            form.TryGetValue("username", out username);
            form.TryGetValue("password", out password);
            StubUser user = grantType == "password" ? SignIn(username, password) : null;
            if (user == null)
                Reply(context, 400, new { error = "invalid_grant", error_description = "The user name or password is incorrect." });
            else
                Reply(context, 200, NewToken(user));
        }

        private void AuthenticateUser(HttpListenerContext context, string body)
        {
            var login = JsonConvert.DeserializeObject<UserLoginToken>(body);
            StubUser user = SignIn(login?.EmailId, login?.Password);
            if (user == null)
                Reply(context, 401, new { message = "The user name or password is incorrect." });
            else
                Reply(context, 200, NewToken(user));
        }

        private void UserInfo(HttpListenerContext context)
        {
            string authorization = context.Request.Headers["Authorization"] ?? "";
            StubUser user = authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase)
                ? FindUser(authorization.Substring("bearer ".Length)) : null;
            if (user == null)
            {
                Reply(context, 401, new UserInfoResponse { StatusCode = 401 });
                return;
            }
            Reply(context, 200, new UserInfoResponse
            {
                StatusCode = 200,
                ResultContent = new ResultContent { FirstName = user.FirstName, LastName = user.LastName, Email = user.Email, Status = "Active" }
            });
        }

        private void ForgotPassword(HttpListenerContext context, string body)
        {
            var request = JsonConvert.DeserializeObject<ForgotPasswordModel>(body);
            bool known = users.Any(u => string.Equals(u.Email, request?.UserEmailAddress, StringComparison.OrdinalIgnoreCase));
            Reply(context, known ? 200 : 404, new RestResponseMessage
            {
                Status = known ? "Success" : "Error",
                StatusCode = known ? "200" : "404",
                StatusText = known ? "OK" : "NotFound",
                Message = new List<Messages>
                {
                    new Messages
                    {
                        MessageId = known ? "ResetLinkSent" : "UnknownEmail",
                        Message = known ? "A link to reset your password has been sent to " + request.UserEmailAddress + "."
                            : "No account uses the email " + request?.UserEmailAddress + "."
                    }
                }
            });
        }

        private StubUser SignIn(string email, string password)
        {
            return users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase) && u.Password == password);
        }

        private LoginResponse NewToken(StubUser user)
        {
            string token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            tokens[token] = user;
            return new LoginResponse { AccessToken = token, TokenType = "bearer", ExpiresIn = 3600 };
        }

        private StubUser FindUser(string token)
        {
            StubUser user;
            return token != null && tokens.TryGetValue(token, out user) ? user : null;
        }

        #endregion

        #region Envelopes and templates

        private void Initialize(HttpListenerContext context, StubUser user, bool isTemplate)
        {
            var envelope = new StubEnvelope { Id = Guid.NewGuid(), Code = nextEnvelopeCode++, IsTemplate = isTemplate, Created = DateTime.Now };
            user.Envelopes.Add(envelope);
            Reply(context, 200, new InitializeEnvelopeResponse
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = (isTemplate ? "Template" : "Envelope") + " initialized.",
                EnvelopeId = isTemplate ? Guid.Empty : envelope.Id,
                TemplateId = isTemplate ? envelope.Id : Guid.Empty
            });
        }

        private void Upload(HttpListenerContext context, StubUser user, string body, bool toTemplate)
        {
            var documents = JsonConvert.DeserializeObject<List<UploadLocalDocumentRequest>>(body) ?? new List<UploadLocalDocumentRequest>();
            var targets = documents.Select(d => user.Envelopes.FirstOrDefault(e => e.Id == d.EnvelopeId)).ToList();
            string error = documents.Count == 0 ? "No document was given."
                : targets.Any(t => t == null) ? "The envelope or template was not found."
                : targets.Any(t => t.IsTemplate != toTemplate) ? (toTemplate ? "The id is not a template." : "The id is not an envelope.")
                : targets.Any(t => t.Sent) ? "The envelope was already sent." : null;
            if (error != null)
            {
                Reply(context, 200, new UploadLocalDocumentResponse { StatusCode = HttpStatusCode.BadRequest, StatusMessage = "BadRequest", Message = error });
                return;
            }
            for (int i = 0; i < documents.Count; i++)
            {
                // Decoding only checks that the content is base64, and bad content ends in a 500
                // reply. This stub then keeps just the file name and drops the decoded content,
                // whereas a signing service keeps the uploaded document itself.
                Convert.FromBase64String(documents[i].DocumentBase64Data ?? "");
                targets[i].Documents.Add(documents[i].FileName);
            }
            Reply(context, 200, new UploadLocalDocumentResponse
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = documents.Count + " document(s) uploaded.",
                EnvelopeId = targets[0].Id,
                FileName = documents.Last().FileName,
                DocumentList = targets[0].Documents.ToList()
            });
        }

        private void TemplateRuleDictionary(HttpListenerContext context, StubUser user)
        {
            Func<string, Dictionary<Guid, string>> ofKind = kind => user.Templates.Where(t => t.Kind == kind).ToDictionary(t => t.Id, t => t.Name);
            Reply(context, 200, new TemplateListResponse
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = "Templates and rules loaded.",
                Data = new TemplateOrRuleList
                {
                    templates = ofKind("Template"),
                    rules = ofKind("Rule"),
                    masterTemplates = ofKind("TemplateMaster"),
                    masterRules = ofKind("MasterRule")
                }
            });
        }

        private void TemplateDetails(HttpListenerContext context, StubUser user, Guid id)
        {
            StubTemplate template = user.Templates.FirstOrDefault(t => t.Id == id);
            if (template == null)
            {
                Reply(context, 404, new ResponseMessageGetTemplateDetails { StatusCode = HttpStatusCode.NotFound, StatusMessage = "NotFound", Message = "The template or rule was not found." });
                return;
            }
            bool isRule = template.Kind == "Rule" || template.Kind == "MasterRule";
            Reply(context, 200, new ResponseMessageGetTemplateDetails
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = "Template details loaded.",
                EnvelopeId = template.Id,
                EnvelopeDetails = new EnvelopeDetails
                {
                    EnvelopeID = template.Id,
                    TemplateName = template.Name,
                    Subject = template.Subject,
                    Message = template.Message,
                    IsSequenceCheck = template.Sequence,
                    IsTemplateEditable = !isRule && template.Editable,
                    IsRuleEditable = isRule ? template.Editable : (bool?)null,
                    RoleList = template.Roles.Select(r => { r.TemplateID = template.Id; return r; }).ToList()
                }
            });
        }

        private void SendFromTemplateOrRule(HttpListenerContext context, StubUser user, string body, params string[] kinds)
        {
            var request = JsonConvert.DeserializeObject<TemplateDataRequest>(body);
            StubTemplate template = user.Templates.FirstOrDefault(t => t.Id == request?.TemplateID);
            var recipients = request?.TemplateRoleRecipientMapping ?? new List<TemplateRoleBasicInfo>();
            string error = template == null ? "The template or rule was not found."
                : !kinds.Contains(template.Kind) ? "The id is not a " + kinds[0].ToLower() + "."
                : request.Documents == null || request.Documents.Count == 0 ? "No document was given."
                : recipients.Count == 0 || recipients.Any(r => string.IsNullOrWhiteSpace(r.RecipientEmail)) ? "Every recipient needs an email."
                : null;
            if (error != null)
            {
                Reply(context, 200, new ResponseMessageForSendEnvelope { StatusCode = HttpStatusCode.BadRequest, StatusMessage = "BadRequest", Message = error });
                return;
            }
            var envelope = new StubEnvelope
            {
                Id = Guid.NewGuid(),
                Code = nextEnvelopeCode++,
                Created = DateTime.Now,
                Sent = true,
                Subject = request.Subject,
                Documents = request.Documents.Select(d => d.Name).ToList(),
                Recipients = recipients.Select(r => r.RecipientEmail).ToList()
            };
            user.Envelopes.Add(envelope);
            Reply(context, 200, new ResponseMessageForSendEnvelope
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = "Envelope sent successfully.",
                EnvelopeId = envelope.Id,
                EnvelopeCode = envelope.Code.ToString()
            });
        }

        private void EnvelopeStatus(HttpListenerContext context, StubUser user, Guid id)
        {
            StubEnvelope envelope = user.Envelopes.FirstOrDefault(e => e.Id == id && !e.IsTemplate);
            if (envelope == null)
                Reply(context, 404, new { statusCode = HttpStatusCode.NotFound, message = "The envelope was not found." });
            else if (envelope.Sent)
                Reply(context, 400, new { statusCode = HttpStatusCode.BadRequest, message = "The envelope was already sent." });
            else
                Reply(context, 200, new { statusCode = HttpStatusCode.OK, message = "The envelope takes documents." });
        }

        private void EnvelopeDetails(HttpListenerContext context, StubUser user, Guid id)
        {
            StubEnvelope envelope = user.Envelopes.FirstOrDefault(e => e.Id == id);
            Reply(context, 200, new ResponseMessageForZenviTecEnvelopeDetails
            {
                StatusCode = HttpStatusCode.OK,
                StatusMessage = "OK",
                Message = "Envelope details loaded.",
                UserDrafts = user.Envelopes.Where(e => !e.IsTemplate && !e.Sent).Select(e => new UserDrafts
                {
                    DraftID = e.Id,
                    EnvelopeCode = e.Code,
                    Subject = e.Subject,
                    CreationDate = e.Created,
                    FormattedCreatedDate = e.Created.ToString("yyyy-MM-dd HH:mm"),
                    EDisplayCode = e.Code.ToString()
                }).ToList(),
                EnvelopeDetails = envelope == null ? null : new EnvelopeDetails
                {
                    EnvelopeID = envelope.Id,
                    EnvelopeCode = envelope.Code.ToString(),
                    Subject = envelope.Subject,
                    CreatedDateTime = envelope.Created,
                    DocumentDetails = envelope.Documents.Select((d, i) => new DocumentDetails { ID = Guid.NewGuid(), DocumentName = d, EnvelopeID = envelope.Id, Order = (short)(i + 1) }).ToList()
                }
            });
        }

        #endregion

        #region Web app

        private void LaunchUrl(HttpListenerContext context)
        {
            string email = context.Request.QueryString["ru"], token = context.Request.QueryString["rpk"];
            StubUser user = FindUser(token);
            if (user == null || !string.Equals(user.Email, email, StringComparison.OrdinalIgnoreCase))
                ReplyText(context, 401, "", "text/plain");
            else
                ReplyText(context, 200, baseUrl + "Account/RSignDetails?ru=" + WebUtility.UrlEncode(email) + "&rpk=" + token, "text/plain");
        }

        private void EnvelopePage(HttpListenerContext context)
        {
            StubUser user = FindUser(context.Request.QueryString["rpk"]);
            if (user == null || !string.Equals(user.Email, context.Request.QueryString["ru"], StringComparison.OrdinalIgnoreCase))
            {
                ReplyText(context, 401, "<html><body><p>Please sign in.</p></body></html>", "text/html");
                return;
            }
            var html = new StringBuilder("<html><head><title>Envelopes</title></head><body><h1>Envelopes of ")
                .Append(WebUtility.HtmlEncode(user.Email)).Append("</h1><table><tr><th>Code</th><th>Kind</th><th>Status</th><th>Subject</th><th>Documents</th></tr>");
            foreach (StubEnvelope e in user.Envelopes)
            {
                html.Append("<tr><td>").Append(e.Code).Append("</td><td>").Append(e.IsTemplate ? "Template" : "Envelope")
                    .Append("</td><td>").Append(e.Sent ? "Sent" : "Draft").Append("</td><td>").Append(WebUtility.HtmlEncode(e.Subject ?? ""))
                    .Append("</td><td>").Append(WebUtility.HtmlEncode(string.Join(", ", e.Documents))).Append("</td></tr>");
            }
            ReplyText(context, 200, html.Append("</table></body></html>").ToString(), "text/html");
        }

        #endregion

        private static bool Is(string path, string endpoint)
        {
            return string.Equals(path.TrimEnd('/'), endpoint.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        private static bool StartsWith(string path, string endpoint)
        {
            return path.StartsWith(endpoint, StringComparison.OrdinalIgnoreCase);
        }

        private static Guid IdAfter(string path, string endpoint)
        {
            Guid id;
            return Guid.TryParse(path.Substring(endpoint.Length), out id) ? id : Guid.Empty;
        }

        private static void Reply(HttpListenerContext context, int status, object body)
        {
            ReplyText(context, status, JsonConvert.SerializeObject(body), "application/json");
        }

        private static void ReplyText(HttpListenerContext context, int status, string text, string contentType)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public class StubData
    {
        public List<StubUser> Users { get; set; }
    }

    public class StubUser
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public List<StubTemplate> Templates { get; set; } = new List<StubTemplate>();
        [JsonIgnore]
        public List<StubEnvelope> Envelopes { get; } = new List<StubEnvelope>();
    }

    /// <summary>
    /// A template or rule; Kind is Template, TemplateMaster, Rule or MasterRule.
    /// </summary>
    public class StubTemplate
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Kind { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public bool Sequence { get; set; }
        public bool Editable { get; set; }
        public List<RoleDetails> Roles { get; set; }
    }

    /// <summary>
    /// An envelope or template draft made through the service, or an envelope sent from a template
    /// or rule.
    /// </summary>
    public class StubEnvelope
    {
        public Guid Id { get; set; }
        public int Code { get; set; }
        public bool IsTemplate { get; set; }
        public bool Sent { get; set; }
        public DateTime Created { get; set; }
        public string Subject { get; set; }
        public List<string> Documents { get; set; } = new List<string>();
        public List<string> Recipients { get; set; }
    }
}
