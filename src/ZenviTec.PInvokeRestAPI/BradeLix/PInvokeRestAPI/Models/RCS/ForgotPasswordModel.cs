/*
 * Request body serialized to JSON by the forgot-password call: the recipient, the sender address
 * and the reset-page link.
 */
namespace BradeLix.PInvokeRestAPI.Models.RCS
{
    public class ForgotPasswordModel
    {
        public string UserEmailAddress { get; set; }
        public string FromEmailAddress { get; set; }
        public string CallbackUrl { get; set; }
    }
}
