using ZenviTec.Helpers;
using ZenviTec.Models.Enum;
using ZenviTec.ViewModels;
using BradeLix.PInvokeRestAPI.Helpers;
using System;
using System.Collections.Generic;
using System.Security;

namespace ZenviTec.Models
{
    /// <summary>
    /// Contains the info providet by the RsignPostImpressionV2 endpoint
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// Access Token is used to send requests to the API
        /// </summary>
        public SecureString AccessToken { get; set; }
        /// <summary>
        /// Refresh Token to refresh expired Access Tokens
        /// </summary>
        public SecureString RefreshToken { get; set; }
        /// <summary>
        /// How long the Access Token is valid for. Usually its ~15 minutes
        /// </summary>
        public TimeSpan TokenExpiresIn { get; set; }
        /// <summary>
        /// Username of the user
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// GUID of the user email
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// The Date and Time of when the last envelope was created by ZenviTec
        /// </summary>
        public DateTime LastEnvelopeDateTime { get; set; }

        /// <summary>
        /// Raised when the last envelope is replaced or its Id changes.
        /// </summary>
        public ActionDelegate LastEnvelopeChanged { get; set; }

        /// <summary>
        /// EnvelopeViewModel of the Last envelope created with ZenviTec
        /// </summary>
        private EnvelopeViewModel _lastEnvelope;
        public EnvelopeViewModel LastEnvelope
        {
            get => _lastEnvelope;
            set
            {
                if (_lastEnvelope != value)
                {
                    _lastEnvelope = value;
                    // Each newly assigned envelope gets its IdChanged handler overwritten, so an
                    // earlier handler on that object is lost.
                    if (_lastEnvelope != null) _lastEnvelope.IdChanged = () =>
                    {
                        LastEnvelopeChanged?.Invoke();
                        return;
                    };
                    LastEnvelopeChanged?.Invoke();
                }
            }
        }

        public delegate void ActionDelegate();

        /// <summary>
        /// List of the Envelope Accounts the user has access to
        /// </summary>
        public List<Account> Accounts { get; set; }

        /// <summary>
        /// The Current Selected Account. Is Used to send API requests
        /// </summary>
        private Account currentAccount;
        public Account CurrentAccount
        {
            get => currentAccount;
            set
            {
                // Throws when assigned null, because value is dereferenced before the store.
                App.Logger.Log(LogLevels.TRACE, $"Set CurrentAccount: {value.AccountIdGuid} {value.AccountName} {value.BaseUrl}");
                currentAccount = value;
            }
        }
        public string UserEmail { get; internal set; }

        /// <summary>
        /// Gets the Small form of the latest ZenviTec Envelope User Created
        /// </summary>
        public string LastEnvelopeDisplayString
        {
            // Reads App.User for the null test but LastEnvelope on this instance, so the two must
            // be the same object.
            get => App.User.LastEnvelope == null ? "" : LastEnvelope.Id.ToString().ToTrunatedGuid()
                        + " " + LastEnvelopeDateTime.ToShortDateString() + " " + LastEnvelopeDateTime.ToShortTimeString();
        }

        /// <summary>
        /// Starts with an empty account list so callers can add without a null check.
        /// </summary>
        public UserInfo()
        {
            Accounts = new List<Account>();
        }
    }
}
