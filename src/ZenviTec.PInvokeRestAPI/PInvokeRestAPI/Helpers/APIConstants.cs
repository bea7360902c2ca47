/*
 * Holds the fixed strings used to build REST calls: base URLs for each host and environment,
 * relative endpoint paths grouped by service and area, and the integer codes for print actions. A
 * full request URL is a base URL followed directly by an endpoint path. Every base URL here ends
 * in '/', and no endpoint path starts with one, so joining them gives exactly one separator.
 * RegistryHelper.ReadCustomServerUrl also trims a custom base to a single trailing '/', so it can
 * replace these bases and still join the same way.
 */
namespace ZenviTec.PInvokeRestAPI.Helpers
{
    public static class APIConstants
    {
        /// <summary>
        /// Base addresses for each environment. Demo and Local use plain http with an explicit
        /// port, while the others use https on the default port.
        /// </summary>
        public class APIUrls
        {
            public static readonly string RCS_Prod = "https://webapi.service-one.example/";
            public static readonly string RCS_Stage = "https://webapi.service-one-stage.example/";
            public static readonly string RSign_Prod = "https://webapi.service-two.example/";
            public static readonly string RSign_Stage = "https://api.service-two-stage.example/";
            public static readonly string RSign_Demo = "http://api.service-two-demo.example:8131/";
            public static readonly string RSign_Local = "http://localhost:52265/";
            /// <summary>
            /// The App_ entries point at a different host from the API entries of the same
            /// environment.
            /// </summary>
            public static readonly string RSign_App_Prod = "https://app.service-two.example/";
            public static readonly string RSign_App_Stage = "https://app.service-two-stage.example/";
        }

        /// <summary>
        /// Integer codes 0 to 4, of the kind carried in UploadLocalDocumentRequest.PrintActions.
        /// Because they are static readonly fields and not const, they cannot be used as case
        /// labels in a switch.
        /// </summary>
        public static class PrintActions
        {
            public static readonly int SendToNewEnvelope = 0;
            public static readonly int SendToExistingEnvelope = 1;
            public static readonly int CreateNewTemplate = 2;
            public static readonly int SendToOneClick = 3;
            public static readonly int SendToDraftEnvelope = 4;

        }

        /// <summary>
        /// Relative paths only. For example, RSign_Stage followed by Account.ValidateToken gives
        /// the stage API host plus api/V1/Account/ValidateToken.
        /// </summary>
        public static class Endpoint
        {
            public static class RCS
            {
                /// <summary>
                /// Unlike the other paths, this one has no api/v1 prefix, so it resolves to the
                /// root of the base URL.
                /// </summary>
                public static readonly string Token = "Token";
                public static readonly string RSignUserInfo = "api/v1/RSign/UserInfo";

            }
            public static class RSign
            {
                public static class Account
                {
                    public static readonly string ForgotPassword = "api/V1/Account/ForgotPassword";
                    public static readonly string RegisterUser = "api/V1/Account/RegisterUser";
                    public static readonly string ValidateToken = "api/V1/Account/ValidateToken";
                }

                public static class Authentication
                {
                    public static readonly string AddToken = "api/V1/Authentication/AddToken";
                    public static readonly string AuthenticateUser = "api/V1/Authentication/AuthenticateUser";
                }

                public static class Envelope
                {
                    public static readonly string InitializeEnvelope = "api/V1/Envelope/InitializeEnvelope";
                    public static readonly string SendEnvelope = "api/V1/Envelope/SendEnvelope";
                    /// <summary>
                    /// Paths ending in '/' are completed by appending a final segment directly.
                    /// This one is the same string as Template.GetTemplateDetails.
                    /// </summary>
                    public static readonly string GetTemplateDetails = "api/V1/Template/GetTemplateDetails/";
                    public static readonly string SendEnvelopeFromTemplate = "api/V1/Envelope/SendEnvelopeFromTemplate";
                    public static readonly string SendEnvelopeFromRule = "api/V1/Envelope/SendEnvelopeFromRule";
                    /// <summary>
                    /// The path segment here, GetEnvelopeStatusToAppend, differs from the field
                    /// name.
                    /// </summary>
                    public static readonly string GetEnvelopeStatus = "api/V1/Envelope/GetEnvelopeStatusToAppend/";
                    public static readonly string GetZenviTecEnvelopeDetails = "api/V1/Envelope/GetZenviTecEnvelopeDetails/";
                }
                public static class Document
                {
                    public static readonly string UploadLocalDocument = "api/V1/Document/UploadLocalDocument";
                    public static readonly string UploadGoogleDocument = "api/V1/Document/UploadGoogleDocument";
                    public static readonly string UploadSkydriveDocument = "api/V1/Document/UploadSkydriveDocument";
                    public static readonly string UploadDropboxDocument = "api/V1/Document/UploadDropboxDocument";
                    /// <summary>
                    /// The path ends in UploadDocuments (plural), while the field name is singular.
                    /// </summary>
                    public static readonly string UploadDocument = "api/V1/Document/UploadDocuments";
                    public static readonly string UploadMultiLocalDocument = "api/V1/Document/UploadMultiLocalDocument";
                }

                public static class Template
                {
                    public static readonly string InitializeTemplate = "api/V1/Template/InitializeTemplate";
                    /// <summary>
                    /// This path has the same action name as Document.UploadLocalDocument but sits
                    /// under the Template controller, so the two must not be swapped.
                    /// </summary>
                    public static readonly string UploadLocalDocument = "api/V1/Template/UploadLocalDocument";
                    public static readonly string GetTemplateDetails = "api/V1/Template/GetTemplateDetails/";
                    public static readonly string UploadMultiLocalDocument = "api/V1/Template/UploadMultiLocalDocument";
                }
                public static class Dashboard
                {
                    public static readonly string GetTemplateRuleDictionary = "api/V1/Dashboard/GetTemplateRuleDictionary";
                }

            }
        }

    }
}
