/*
 * Holds an email, a password and an IP address as plain strings.
 */
namespace ZenviTec.PInvokeRestAPI.Models.RCS
{
    public class UserLoginToken
    {
        public string EmailId { get; set; }
        public string Password { get; set; }
        public string IPAddress { get; set; }
    }
}
