using ZenviTec.Helpers;
using ZenviTec.ViewModels;
using System;

namespace ZenviTec.Models
{
    /// <summary>
    /// Contains the info about a recepient, as the class name implies its used to Template Recepients too.
    /// </summary>
    internal class TemplateRecipientList : BaseViewModel
    {
        /// <summary>
        /// A local field (not used in the view)
        /// </summary>
        string _recipientName;
        /// <summary>
        /// A local field (not used in the view)
        /// </summary>
        string _recipientEmail;
        /// <summary>
        /// A local field (not used in the view)
        /// </summary>
        int? _order;
        /// <summary>
        /// A local field (not used in the view)
        /// </summary>
        string _roletype;
        /// <summary>
        /// A local field (not used in the view)
        /// </summary>
        string _actionStatus;
        /// <summary>
        /// Null means unset, which differs from false for bindings.
        /// </summary>
        bool? _isRowEnable;
        bool? _isPrefillEnabled;

        /// <summary>
        /// A row id of the recipient within envelope or template.
        /// </summary>
        public int RowId { get; set; }
        public Guid ID { get; set; }
        public Guid RoleID { get; set; }
        public Guid TemplateID { get; set; }
        public string RecipientName
        {
            get => _recipientName;
            set
            {
                _recipientName = value;
                OnPropertyChanged(nameof(RecipientName));
            }
        }

        /// <summary>
        /// Email of the recipient in the tempalte.
        /// </summary>
        public string RecipientEmail
        {
            get => _recipientEmail;
            set
            {
                _recipientEmail = value;
                OnPropertyChanged(nameof(RecipientEmail));
            }
        }

        /// <summary>
        /// Internal type of recipient
        /// </summary>
        Guid _recipientTypeID;
        /// <summary>
        /// Setting this also rewrites name, email and the prefill flag, so it should be assigned
        /// before those if they are to keep explicit values.
        /// </summary>
        public Guid RecipientTypeID
        {
            get => _recipientTypeID;
            set
            {
                _recipientTypeID = value;
                OnPropertyChanged(nameof(RecipientTypeID));
                // Prefill recipients take the current user's name with a "(P)" suffix and email,
                // and editing them as prefill is turned off.
                if (value == Constants.RecipientTypes.Prefill)
                {
                    IsPrefillEnabled = false;
                    RecipientName = App.RegistryService.GetUsername() + "(P)";
                    RecipientEmail = App.RegistryService.GetUserEmail();
                }
                else
                {
                    // Removes every "(P)" occurrence, not only a trailing one; a null or empty
                    // name is left unchanged.
                    RecipientName = !string.IsNullOrEmpty(RecipientName) ? RecipientName.Replace("(P)", string.Empty) : RecipientName;
                    IsPrefillEnabled = true;
                }
            }
        }

        /// <summary>
        /// The Authentication Order of the Recipient
        /// </summary>
        public int? Order
        {
            get => _order;
            set
            {
                // Signers are kept at order 1 or above, e.g. 0 becomes 1; null is kept because the
                // comparison with null is false. Other types may hold any value.
                if (value < 1 && RecipientTypeID == Constants.RecipientTypes.Signer)
                    value = 1;
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        /// <summary>
        /// The Type of the Recipient in envelope or template (eg, Signer, Prefill, etc)
        /// </summary>
        public string RoleType
        {
            get => _roletype;
            set
            {
                _roletype = value;
                OnPropertyChanged(nameof(RoleType));
            }
        }
        public DateTime? CreatedDateTime { get; set; }
        /// <summary>
        /// Configured Role of the recepient in the tempalte, eg (Nurse, Doctor, Patient).
        /// </summary>
        public string RoleName { get; set; }
        public string ActionStatus
        {
            get => _actionStatus;
            set
            {
                _actionStatus = value;
                OnPropertyChanged(nameof(ActionStatus));
            }
        }

        public bool? IsRowEnable
        {
            get => _isRowEnable;
            set
            {
                _isRowEnable = value;
                OnPropertyChanged(nameof(IsRowEnable));
            }
        }

        public bool? IsPrefillEnabled
        {
            get => _isPrefillEnabled;
            set
            {
                _isPrefillEnabled = value;
                OnPropertyChanged(nameof(IsPrefillEnabled));
            }
        }
    }
}
