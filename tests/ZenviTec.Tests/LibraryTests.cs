/*
 * Tests the library's sign-in, user-info, envelope, template and encryption calls from start to
 * end against the local signing server that ServiceFixture starts. Every test gets the same
 * fixture, so all of them share one server, one pair of API helpers and one bearer token obtained
 * at fixture start. Most tests follow the library's call order: create an envelope or template,
 * upload documents to it, then query its status or details. Failures are checked both as thrown
 * exceptions (sign-in) and as returned status codes or values (the other calls).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;
using ZenviTec.PInvokeRestAPI.Helpers;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using PrintActions = ZenviTec.PInvokeRestAPI.Helpers.APIConstants.PrintActions;

namespace ZenviTec.Tests
{
    /// <summary>
    /// The library's public calls, through its own classes, against the signing service stand-in.
    /// </summary>
    [Collection("service")]
    public class LibraryTests
    {
        /// <summary>
        /// One instance is shared by every test in the "service" collection, so anything a test
        /// creates on the server stays there for the tests that run after it.
        /// </summary>
        private readonly ServiceFixture service;

        public LibraryTests(ServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// Builds one upload request per name, each tied to the same envelope. The id string is
        /// parsed with new Guid, so this throws if the id passed in is not a GUID.
        /// </summary>
        private static List<UploadLocalDocumentRequest> Documents(string id, params string[] names)
        {
            return names.Select(n => new UploadLocalDocumentRequest
            {
                FileName = n,
                EnvelopeId = new Guid(id),
                DocumentBase64Data = Convert.ToBase64String(new byte[] { 37, 80, 68, 70 })
            }).ToList();
        }

        /// <summary>
        /// Builds a send request with one recipient at order 1 and one document, signed with the
        /// fixture's token. The same body is used for both template ids and rule ids.
        /// </summary>
        private TemplateDataRequest SendRequest(Guid templateId)
        {
            return new TemplateDataRequest
            {
                TemplateID = templateId,
                AuthToken = service.Token,
                Subject = "Please sign",
                TemplateRoleRecipientMapping = new List<TemplateRoleBasicInfo>
                {
                    new TemplateRoleBasicInfo { RecipientName = "Carl", RecipientEmail = "carl@example.test", RecipientTypeID = new Guid("C20C350E-1C6D-4C03-9154-2CC688C099CB"), Order = 1 }
                },
                Documents = new List<APIEnvelopeDocumentRequest> { new APIEnvelopeDocumentRequest { Name = "a.pdf", DocumentBase64Data = "JVBERg==" } }
            };
        }

        [Fact]
        public void AuthenticateUser_gives_a_bearer_token()
        {
            var login = service.RCS.AuthenticateUser(ServiceFixture.Email, ServiceFixture.Password);
            Assert.False(string.IsNullOrEmpty(login.AccessToken));
            Assert.Equal("bearer", login.TokenType);
        }

        [Fact]
        public void RSignAuthenticateUser_gives_a_token()
        {
            Assert.False(string.IsNullOrEmpty(service.RCS.RSignAuthenticateUser(ServiceFixture.Email, ServiceFixture.Password).AccessToken));
        }

        [Fact]
        public void A_refused_sign_in_throws()
        {
            // ThrowsAny accepts any exception type, so this only pins that a wrong password makes
            // both sign-in calls throw rather than return a result.
            Assert.ThrowsAny<Exception>(() => service.RCS.AuthenticateUser(ServiceFixture.Email, "wrong"));
            Assert.ThrowsAny<Exception>(() => service.RCS.RSignAuthenticateUser(ServiceFixture.Email, "wrong"));
        }

        [Fact]
        public void GetUserInfo_reads_the_signed_in_user()
        {
            var info = service.RCS.GetUserInfo("bearer", service.Token);
            Assert.Equal(200, info.StatusCode);
            Assert.Equal("Ann", info.ResultContent.FirstName);
            Assert.Equal(ServiceFixture.Email, info.ResultContent.Email);
        }

        [Fact]
        public void An_unknown_token_gets_no_user_info_and_no_envelope()
        {
            // An unknown token is reported through the returned values, not by an exception as in
            // sign-in.
            var info = service.RCS.GetUserInfo("bearer", "unknown");
            Assert.NotEqual(200, info.StatusCode);
            Assert.Null(info.ResultContent);
            Assert.Equal(string.Empty, service.RSign.InitializeEnvelope("unknown", PrintActions.SendToNewEnvelope, ""));
        }

        [Fact]
        public void ForgotPassword_answers_for_known_and_unknown_emails()
        {
            // ForgotPassword reports its status as a string such as "200" or "404", unlike the
            // HttpStatusCode used by the signing calls.
            var sent = service.RCS.ForgotPassword(ServiceFixture.Email, 0);
            Assert.Equal("200", sent.StatusCode);
            Assert.Contains(ServiceFixture.Email, sent.Message[0].Message);
            Assert.Equal("404", service.RCS.ForgotPassword("nobody@example.test", 0).StatusCode);
        }

        [Fact]
        public void An_envelope_takes_documents_and_stays_a_draft()
        {
            // Order matters: the id from InitializeEnvelope is the EnvelopeId that every uploaded
            // document must carry.
            string envelopeId = service.RSign.InitializeEnvelope(service.Token, PrintActions.SendToNewEnvelope, "");
            var upload = service.RSign.UploadMultiLocalDocument(service.Token, Documents(envelopeId, "a.pdf", "b.pdf"), PrintActions.SendToNewEnvelope);
            Assert.Equal(HttpStatusCode.OK, upload.StatusCode);
            // DocumentList returns the uploaded names in the order they were sent.
            Assert.Equal(new[] { "a.pdf", "b.pdf" }, upload.DocumentList);
            // GetEnvelopeStatus is true here for a draft. It is false for a template id, an
            // unknown id and an envelope that has already been sent.
            Assert.True(service.RSign.GetEnvelopeStatus(service.Token, envelopeId));
            var details = service.RSign.GetZenviTecEnvelopeDetails(service.Token, envelopeId);
            // The new envelope must appear among the user's drafts, matched by DraftID.
            Assert.Contains(details.UserDrafts, d => d.DraftID == new Guid(envelopeId));
            Assert.Equal(2, details.EnvelopeDetails.DocumentDetails.Count);
        }

        [Fact]
        public void Templates_and_envelopes_are_kept_apart()
        {
            // CreateNewTemplate returns a template id. Uploading to it works only with the
            // template action: the SendToExistingEnvelope action is refused for the same id.
            string templateId = service.RSign.InitializeEnvelope(service.Token, PrintActions.CreateNewTemplate, "");
            Assert.Equal(HttpStatusCode.OK, service.RSign.UploadMultiLocalDocument(service.Token, Documents(templateId, "t.pdf"), PrintActions.CreateNewTemplate).StatusCode);
            Assert.NotEqual(HttpStatusCode.OK, service.RSign.UploadMultiLocalDocument(service.Token, Documents(templateId, "t.pdf"), PrintActions.SendToExistingEnvelope).StatusCode);
            Assert.False(service.RSign.GetEnvelopeStatus(service.Token, templateId));
        }

        [Fact]
        public void GetEnvelopeStatus_is_false_for_an_unknown_envelope()
        {
            Assert.False(service.RSign.GetEnvelopeStatus(service.Token, Guid.NewGuid().ToString()));
        }

        [Fact]
        public void GetTemplateAndRuleList_lists_the_four_kinds()
        {
            var list = service.RSign.GetTemplateAndRuleList(service.Token, ServiceFixture.Email);
            Assert.Equal(HttpStatusCode.OK, list.StatusCode);
            // templates and rules are dictionaries keyed by Guid that map each id to its display
            // name.
            Assert.Equal("Lease agreement", list.Data.templates[ServiceFixture.TemplateId]);
            Assert.Equal("Invoice approval", list.Data.rules[ServiceFixture.RuleId]);
            Assert.Single(list.Data.masterTemplates);
            Assert.Single(list.Data.masterRules);
        }

        [Fact]
        public void GetTemplateDetails_gives_roles_subject_and_message()
        {
            var details = service.RSign.GetTemplateDetails(service.Token, ServiceFixture.Email, ServiceFixture.TemplateId);
            Assert.Equal(HttpStatusCode.OK, details.StatusCode);
            Assert.Equal("Please sign the lease", details.EnvelopeDetails.Subject);
            Assert.Equal(new[] { "Tenant", "Agent", "Owner" }, details.EnvelopeDetails.RoleList.Select(r => r.RoleName));
            // An unknown template id gives NotFound as a status code, not an exception.
            Assert.Equal(HttpStatusCode.NotFound, service.RSign.GetTemplateDetails(service.Token, ServiceFixture.Email, Guid.NewGuid()).StatusCode);
        }

        [Fact]
        public void SendEnvelopeFromTemplateOrRule_sends_by_type()
        {
            // The second argument names the kind of id sent. A rule id sent as "Template" is
            // refused, so the kind must match the id.
            var sent = service.RSign.SendEnvelopeFromTemplateOrRule(SendRequest(ServiceFixture.TemplateId), "Template");
            Assert.Equal(HttpStatusCode.OK, sent.StatusCode);
            Assert.False(string.IsNullOrEmpty(sent.EnvelopeCode));
            // Once sent, the envelope no longer counts as a draft.
            Assert.False(service.RSign.GetEnvelopeStatus(service.Token, sent.EnvelopeId.ToString()));
            Assert.Equal(HttpStatusCode.OK, service.RSign.SendEnvelopeFromTemplateOrRule(SendRequest(ServiceFixture.RuleId), "Rule").StatusCode);
            Assert.NotEqual(HttpStatusCode.OK, service.RSign.SendEnvelopeFromTemplateOrRule(SendRequest(ServiceFixture.RuleId), "Template").StatusCode);
        }

        [Fact]
        public void Encrypt_round_trips_a_query_string()
        {
            // Encrypt and Decrypt are static. Bad Base64 input and the five-character key both
            // give null instead of throwing.
            string encrypted = Encrypt.EncryptQueryString("ru=ann&rpk=42", "8bytekey");
            Assert.NotEqual("ru=ann&rpk=42", encrypted);
            Assert.Equal("ru=ann&rpk=42", Encrypt.Decrypt(encrypted, "8bytekey"));
            Assert.Null(Encrypt.Decrypt("not base64!", "8bytekey"));
            Assert.Null(Encrypt.EncryptQueryString("ru=ann&rpk=42", "short"));
        }
    }
}
