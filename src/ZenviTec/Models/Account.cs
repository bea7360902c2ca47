using ZenviTec.Helpers;

namespace ZenviTec.Models
{
    /// <summary>
    /// Contains the info providet by the RsignPostImpressionV2 endpoint
    /// </summary>
    public class Account
    {
        public string AccountName { get; set; }
        public string AccountIdGuid { get; set; }
        public string BaseUrl { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// ID number or the account
        /// </summary>
        public int AccountId { get; set; }
        /// <summary>
        /// Held as a string exactly as received; nothing in this class parses or checks it.
        /// </summary>
        public string TemplatePermissions { get; set; }

        /// <summary>
        /// Used to easiliy display the combination of an AccountIdGuid and an AccountName
        /// </summary>
        public string AccountIdAndName { get => AccountIdGuid + " - " + AccountName; }
    }
}
