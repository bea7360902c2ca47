/*
 * Wraps the account calls of the RCS and RSign hosts: password sign-in on either host, fetching
 * user info with a token, and requesting a password-reset mail. Each method logs through a fresh
 * APILogger built from the static path and level, picks its base address from the registry, sends
 * one blocking HTTP request and deserializes the JSON reply with Json.NET. The static log settings
 * are shared by every instance, so constructing a helper changes them for all instances.
 */
using Newtonsoft.Json;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Helpers;
using ZenviTec.PInvokeRestAPI.Models.Enum;
using ZenviTec.PInvokeRestAPI.Models.RCS;
using ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels;
using BradeLix.PInvokeRestAPI.Helpers;
using BradeLix.PInvokeRestAPI.Models.RCS;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ZenviTec.PInvokeRestAPI
{
    public class RCSAPIHelper
    {


        public static APILogger Logger = null;
        /// <summary>
        /// Default log path in the user's temp folder; APILogger inserts the date before the
        /// extension.
        /// </summary>
        public static string logPath = Path.Combine(Path.GetTempPath(), "MinoZo.APIPrintDriverApplication.txt");
        public static APILogLevels logLevel = APILogLevels.DEBUG;
        /// <summary>
        /// Assigns the static fields, so the most recently constructed helper sets the log path and
        /// level for every instance.
        /// </summary>
        public RCSAPIHelper(string LogPathName, APILogLevels loglevel)
        {
            logPath = LogPathName;
            logLevel = loglevel;
        }
        public LoginResponse AuthenticateUser(string username, string password)
        {
            new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "Authenticate user " + username);
            // Base address from GetRCSLink plus the token endpoint; a custom server URL from the
            // registry replaces the host.
            string url = GetRCSLink() + APIConstants.Endpoint.RCS.Token;
            string CCPClientId = "<CLIENT_ID>";
            // Form body for a password grant: the user name and password are URL-encoded so that
            // characters such as & or = cannot split fields, while the client id is appended as
            // is.
            string strData = @"grant_type=password&username=" + WebUtility.UrlEncode(username) + "&password=" + WebUtility.UrlEncode(password) + "&client_id=" + CCPClientId;
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                var response = string.Empty;
                try
                {
                    // UploadString throws on a non-success HTTP status, so a failed login ends in
                    // the catch below, where it is logged and rethrown.
                    response = client.UploadString(url, strData);
                }
                catch (Exception ex)
                {
                    new APILogger(logPath, logLevel).Log(APILogLevels.ERROR, ex.ToString());
                    throw ex;
                }
                // Only a successful reply reaches this point; its JSON is mapped onto
                // LoginResponse.
                var loginDetails = JsonConvert.DeserializeObject<LoginResponse>(response);

                return loginDetails;

            }
        }
        /// <summary>
        /// Signs in against the RSign host with a JSON body of email and password instead of a form
        /// post.
        /// </summary>
        public LoginResponse RSignAuthenticateUser(string username, string password)
        {
            new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "RSignAuthenticateUser is called for username =" + username);
            try
            {
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(GetRSignLink());
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    UserLoginToken Data = new UserLoginToken
                    {
                        EmailId = username,
                        Password = password
                    };
                    var json = JsonConvert.SerializeObject(Data);

                    var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    // .Result blocks the calling thread until the request completes.
                    HttpResponseMessage responsemsg = httpClient.PostAsync(APIConstants.Endpoint.RSign.Authentication.AuthenticateUser, content).Result;
                    // The body is read and deserialized before the status check, so a non-JSON
                    // error body can throw here rather than at the status test.
                    var Result = JsonConvert.DeserializeObject<LoginResponse>(new StreamReader(responsemsg.Content.ReadAsStreamAsync().Result).ReadToEnd());
                    // Any status other than 200 OK counts as failure, including other 2xx codes;
                    // the thrown exception is then logged a second time by the outer catch.
                    if (responsemsg.StatusCode != HttpStatusCode.OK)
                    {
                        new APILogger(logPath, logLevel).Log(APILogLevels.ERROR, "User is not authenticated");

                        throw new Exception("User is not authenticated");
                    }
                    new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "User is  authenticated");
                    return Result;
                }
            }
            catch (Exception e)
            {
                new APILogger(logPath, logLevel).Log(APILogLevels.ERROR, e.ToString());

                throw e;
            }
        }
        public UserInfoResponse GetUserInfo(string tokenType, string token)
        {
            new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "GetUserInfo is called");
            using HttpClient httpClient = new HttpClient
            {
                BaseAddress = new Uri(GetRCSLink())
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The header value is the token type and the token joined by one space; for example,
            // tokenType "Bearer" and token "abc" give "Bearer abc".
            httpClient.DefaultRequestHeaders.Add("Authorization", tokenType + " " + token);
            var responsemsg = httpClient.GetAsync(APIConstants.Endpoint.RCS.RSignUserInfo).Result;
            // The status code is not checked; whatever body arrives is parsed.
            var result = responsemsg.Content.ReadAsStringAsync().Result;

            // Two-step parse: the first pass yields either a JSON tree or, when the reply is a
            // JSON string, the inner text. ToString turns either result back into JSON text for
            // the typed second pass.
            return JsonConvert.DeserializeObject<UserInfoResponse>(JsonConvert.DeserializeObject(result).ToString());
        }

        /// <summary>
        /// ServerType.Staging selects the stage reset page, any other value production; the request itself
        /// goes to the registry-selected host, so the two can disagree.
        /// </summary>
        public RestResponseMessage ForgotPassword(string userEmail, int server)
        {
            new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "ForgotPassword is called");
            // ServerType.Staging picks the stage reset page and any other number picks production;
            // the link ends in "?" with no query string of its own.
            var forgotPasswordModel = new ForgotPasswordModel()
            {
                UserEmailAddress = userEmail,
                FromEmailAddress = "contracts@mailer.example",
                CallbackUrl = server == (int)ServerType.Staging ? APIConstants.APIUrls.RSign_App_Stage + "Account/ResetPassword?" : APIConstants.APIUrls.RSign_App_Prod + "Account/ResetPassword?"
            };
            var json = JsonConvert.SerializeObject(forgotPasswordModel);

            using var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
            using HttpClient httpClient = new HttpClient
            {
                BaseAddress = new Uri(GetRCSLink())
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The RSign account endpoint is posted on the base address from GetRCSLink, and the
            // status is not checked before the body is parsed.
            var responsemsg = httpClient.PostAsync(APIConstants.Endpoint.RSign.Account.ForgotPassword, content).Result;
            var result = responsemsg.Content.ReadAsStringAsync().Result;
            var Result = JsonConvert.DeserializeObject<RestResponseMessage>(result);
            new APILogger(logPath, logLevel).Log(APILogLevels.TRACE, "Response : " + Result);
            return Result;
        }

        /// <summary>
        /// Host choice: a custom URL from the registry wins outright. Otherwise the Server value
        /// decides, a missing value falls back to Production, and any other stored value, such as
        /// Staging, selects the stage host.
        /// </summary>
        private string GetRCSLink()
        {
            var customServerUrl = RegistryHelper.ReadCustomServerUrl();
            if (customServerUrl != null)
                return customServerUrl;
            var serverType = RegistryHelper.ReadRegistry("Server") ?? ServerType.Production;
            return ((ServerType)serverType == ServerType.Production) ? APIConstants.APIUrls.RCS_Prod
                : APIConstants.APIUrls.RCS_Stage;
        }
        /// <summary>
        /// Same rule as GetRCSLink but for the RSign hosts; a custom URL is returned by both
        /// methods, so one registry setting redirects every call.
        /// </summary>
        private string GetRSignLink()
        {
            var customServerUrl = RegistryHelper.ReadCustomServerUrl();
            if (customServerUrl != null)
                return customServerUrl;
            var serverType = RegistryHelper.ReadRegistry("Server") ?? ServerType.Production;
            return ((ServerType)serverType == ServerType.Production) ? APIConstants.APIUrls.RSign_Prod
                : APIConstants.APIUrls.RSign_Stage;
        }
    }
}
