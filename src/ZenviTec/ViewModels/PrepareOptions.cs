/*
 * View model for the step that turns a chosen template or rule into a sent envelope: it loads
 * subject, message, signing order and roles from EnvelopeDetails, lets the user edit the recipient
 * rows, and sends everything with the attached files. GetTemplateDetails must run first, after
 * FileInfo, EnvelopeDetails and TemplateType are set, because it fills TemplateRoleBasicInfo and
 * the file count that every later command reads. SignInSequenceChange renumbers the Order of the
 * rows whenever sequencing changes or a row is deleted. PrintDocumentFunc checks the rows, then
 * builds the request on a background task and reports back to the UI thread through continuations.
 * The RowId counter is shared by every method that creates rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using ZenviTec.Helpers;
using System.Windows.Input;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using ZenviTec.Models.Enum;
using ZenviTec.Models;
using Constants = ZenviTec.Helpers.Constants;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Threading;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// Holds the editable recipient rows and the enabled state of the Print and Back buttons, and
    /// raises events that hand control back to the template list or on to a confirmation view.
    /// </summary>
    class PrepareOptions : BaseViewModel
    {

        #region DataTemplate

        public delegate void BackTemplateDelegate(string value);

        public Action<bool> PrintSuccess;
        /// <summary>
        /// Running counter for row ids; it is never reset, so ids keep growing across reloads and
        /// added rows.
        /// </summary>
        private int RowId;

        /// <summary>
        /// The files to attach; its count is copied into FileCount by GetTemplateDetails, and each
        /// FilePath is read from disk when sending.
        /// </summary>
        public ObservableCollection<FileDetails> FileInfo { get; set; }
        /// <summary>
        /// Recipient type choices shown for each row, filled once by BindRecipientSource in the
        /// constructor.
        /// </summary>
        private Dictionary<Guid, string> _recipientType;
        public Dictionary<Guid, string> RecipientType
        {
            get
            {
                return _recipientType;
            }
            set
            {
                _recipientType = value;
                OnPropertyChanged("RecipientType");
            }
        }
        private KeyValuePair<Guid, string> _selectedItem;
        public KeyValuePair<Guid, string> SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }
        private Guid _selectedTemplateID;
        public Guid SelectedTemplateID
        {
            get
            {
                return _selectedTemplateID;
            }
            set
            {
                _selectedTemplateID = value;
                OnPropertyChanged("SelectedTemplateID");
            }
        }
        /// <summary>
        /// Number of files when the details were loaded; PrintDocumentFunc blocks sending when it
        /// is above 10, so 11 files are refused.
        /// </summary>
        private int FileCount;
        private bool _signInSequence;
        public bool SignInSequence
        {
            get
            {
                return _signInSequence;
            }
            set
            {
                _signInSequence = value;
                OnPropertyChanged("SignInSequence");
            }
        }
        /// <summary>
        /// The recipient rows bound to the grid; FillTemplateRoles clears and replaces it, and the
        /// add and delete commands change it in place.
        /// </summary>
        private ObservableCollection<TemplateRecipientList> _templateRoleBasicInfo;
        public ObservableCollection<TemplateRecipientList> TemplateRoleBasicInfo
        {
            get
            {
                return _templateRoleBasicInfo;
            }
            set
            {
                _templateRoleBasicInfo = value;
                OnPropertyChanged("TemplateRoleBasicInfo");
            }
        }
        public string Subject { get; set; }
        private string _body;
        public string Body
        {
            get
            {
                return _body;
            }
            set
            {
                _body = value;
                OnPropertyChanged("Body");
            }
        }
        private Uri _htmlUri;
        public Uri HtmlUri
        {
            get
            {
                return _htmlUri;
            }
            set
            {
                _htmlUri = value;
                OnPropertyChanged("HtmlUri");
            }
        }
        /// <summary>
        /// Compared with the template and rule type constants to choose which editable flag applies
        /// and whether documents count as new uploads.
        /// </summary>
        public string TemplateType { get; set; }
        public int PrintOptionChecked { get; set; }
        /// <summary>
        /// Read with .Value in SignInSequenceChange, so it must be set before rows are renumbered
        /// while sequencing is off.
        /// </summary>
        public bool? IsTemplateEditable { get; set; }
        private bool? _isOrderEditable;
        /// <summary>
        /// Starts equal to IsTemplateEditable but is forced to false when the envelope is loaded
        /// with signing in sequence.
        /// </summary>
        public bool? IsOrderEditable
        {
            get
            {
                return _isOrderEditable;
            }
            set
            {
                _isOrderEditable = value;
                OnPropertyChanged("IsOrderEditable");
            }
        }
        public event BackTemplateDelegate BackTemplateEvent;
        private Visibility _progressBarVisibilty;
        public Visibility ProgressBarVisibilty
        {
            get
            {
                return _progressBarVisibilty;
            }
            set
            {
                _progressBarVisibilty = value;
                OnPropertyChanged("ProgressBarVisibilty");
            }
        }

        private bool? _isPrintEnabled;
        private bool? _isBackEnabled;

        public bool? IsPrintEnabled
        {
            get { return _isPrintEnabled; }
            set
            {
                _isPrintEnabled = value;
                OnPropertyChanged("IsPrintEnabled");
            }
        }

        public bool? IsBackEnabled
        {
            get { return _isBackEnabled; }
            set
            {
                _isBackEnabled = value;
                OnPropertyChanged("IsBackEnabled");
            }
        }

        private EnvelopeDetails _envelopeDetails;
        public EnvelopeDetails EnvelopeDetails
        {
            get
            {
                return _envelopeDetails;
            }
            set
            {
                _envelopeDetails = value;
                OnPropertyChanged("EnvelopeDetails");
            }
        }

        /// <summary>
        /// Each read builds a new command object around the same handler.
        /// </summary>
        public DelegateCommand<string> BackTemplateCommand
        {
            get
            {
                return new DelegateCommand<string>(BackTemplateFunc);
            }
        }

        public DelegateCommand<string> AddRecipientCommand
        {
            get
            {
                return new DelegateCommand<string>(AddRecipientFunc);
            }
        }

        public DelegateCommand<string> AddMeRecipientCommand
        {
            get
            {
                return new DelegateCommand<string>(AddMeRecipientFunc);
            }
        }
        /// <summary>
        /// These commands are created in the constructor with canexecutemethod, so they are only
        /// enabled when the view passes a non-null parameter.
        /// </summary>
        public ICommand SignInSequenceCommand { get; set; }
        public ICommand DeleteRecipientCommand { get; set; }
        public ICommand PrintDocumentCommand { get; set; }
        public ICommand RecipientTypeCommand { get; set; }
        #endregion

        public event OpenConfirmationDelegate OpenConfirmationEvent;
        public delegate void OpenConfirmationDelegate(string value);
        /// <summary>
        /// Fills the recipient type choices before the commands exist and starts with the progress
        /// bar hidden.
        /// </summary>
        public PrepareOptions()
        {
            BindRecipientSource();
            SignInSequenceCommand = new ZenviTec.Helpers.RelayCommand(SignInSequenceChange, canexecutemethod);
            DeleteRecipientCommand = new ZenviTec.Helpers.RelayCommand(DeleteRecipient, canexecutemethod);
            PrintDocumentCommand = new ZenviTec.Helpers.RelayCommand(PrintDocumentFunc, canexecutemethod);
            RecipientTypeCommand = new ZenviTec.Helpers.RelayCommand(SignInSequenceChange, canexecutemethod);
            ProgressBarVisibilty = Visibility.Hidden;
        }

        /// <summary>
        /// Loads the envelope into the bound properties; a missing FileInfo or EnvelopeDetails
        /// throws here and ends in DefaultPrepare and a warning naming SelectedTemplateID.
        /// </summary>
        public void GetTemplateDetails()
        {
            App.Logger.Log(LogLevels.TRACE, "GetTemplateDetails is called");
            try
            {
                // Buttons are re-enabled on every load, since a failed load or a send may have
                // left them disabled.
                IsPrintEnabled = true;
                IsBackEnabled = true;
                Subject = string.Empty;
                Body = string.Empty;
                SignInSequence = false;
                // Counted here and not at send time, so files changed after loading are not
                // reflected in the limit check.
                FileCount = FileInfo.Count;

                Subject = EnvelopeDetails.Subject;
                Body = EnvelopeDetails.Message;
                SignInSequence = EnvelopeDetails.IsSequenceCheck;
                // Templates and master templates take the template editable flag; every other type
                // takes the rule flag.
                if (TemplateType == Constants.TemplateOrRuleType.Template || TemplateType == Constants.TemplateOrRuleType.TemplateMaster)
                {
                    IsTemplateEditable = EnvelopeDetails.IsTemplateEditable;
                }
                else
                {
                    IsTemplateEditable = EnvelopeDetails.IsRuleEditable;
                }
                IsOrderEditable = IsTemplateEditable;
                // The RoleDetails overload clears the current rows and returns a new collection,
                // already sorted by Order.
                TemplateRoleBasicInfo = FillTemplateRoles(EnvelopeDetails.RoleList);
                // The editor page is loaded from the Content folder under the process working
                // directory, not under the executable's folder.
                HtmlUri = new Uri(string.Format("file:///{0}/Content/Editor.html", Directory.GetCurrentDirectory()));
                if (SignInSequence)
                {
                    IsOrderEditable = false;
                }

                // Renumbers the loaded rows so their Order and enabled state follow the loaded
                // sequencing flag.
                SignInSequenceChange(SignInSequence);
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
                DefaultPrepare();
                MessageBox.Show(string.Format("Error occured while loading Template/Rule details {0}", SelectedTemplateID), "Warning");
            }
        }

        /// <summary>
        /// Puts the view into a safe empty state after a failed load: Print is disabled, nothing is
        /// editable and the rows are cleared in place.
        /// </summary>
        private void DefaultPrepare()
        {
            Body = string.Empty;
            Subject = string.Empty;
            HtmlUri = new Uri(string.Format("file:///{0}/Content/Editor.html", Directory.GetCurrentDirectory()));
            IsPrintEnabled = false;
            SignInSequence = false;
            IsOrderEditable = false;
            IsTemplateEditable = false;
            if (TemplateRoleBasicInfo != null)
            {
                TemplateRoleBasicInfo.Clear();
            }
        }

        bool canexecutemethod(object parameter)
        {
            if (parameter != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The parameter is ignored; the rows are renumbered from SignInSequence and
        /// IsTemplateEditable. Errors, such as a null row list or a null IsTemplateEditable, are
        /// only logged.
        /// </summary>
        public void SignInSequenceChange(object parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "SignInSequenceChange is called");
            try
            {
                // Without sequencing every signer shares Order 1 and stays editable only if the
                // template is; other types get Order 0 and a locked row.
                if (!SignInSequence)
                {
                    foreach (TemplateRecipientList item in TemplateRoleBasicInfo)
                    {
                        if (item.RecipientTypeID == Constants.RecipientTypes.Signer)
                        {
                            item.Order = 1;
                            if (IsTemplateEditable.Value)
                            {
                                item.IsRowEnable = true;
                            }
                            else
                            {
                                item.IsRowEnable = false;
                            }
                        }
                        else
                        {
                            item.Order = 0;
                            item.IsRowEnable = false;
                        }
                    }
                }
                else
                {
                    // With sequencing, signers are numbered by their place in the list and locked;
                    // for example Signer, CC, Signer becomes 1, 0, 2.
                    int counter = 1;
                    foreach (TemplateRecipientList item in TemplateRoleBasicInfo)
                    {
                        if (item.RecipientTypeID == Constants.RecipientTypes.Signer)
                        {
                            item.Order = counter++;
                            item.IsRowEnable = false;
                        }
                        else
                        {
                            item.Order = 0;
                            item.IsRowEnable = false;
                        }
                    }
                }
                OnPropertyChanged("TemplateRecipientList");
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        /// <summary>
        /// Maps each recipient type id to the label shown in the type picker.
        /// </summary>
        private void BindRecipientSource()
        {
            Dictionary<Guid, string> source = new Dictionary<Guid, string>();
            source.Add(Constants.RecipientTypes.Signer, "Signer");
            source.Add(Constants.RecipientTypes.CC, "CC");
            source.Add(Constants.RecipientTypes.Prefill, "Prefill");
            RecipientType = source;
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, which re-enables both
        /// buttons and shows a message; only when every check passes is the send started.
        /// </summary>
        private void PrintDocumentFunc(object parameter)
        {
            // Both buttons are disabled first so the user cannot start a second send or leave
            // while this one runs.
            IsPrintEnabled = false;
            IsBackEnabled = false;
            App.Logger.Log(LogLevels.TRACE, string.Format("PrintDocumentFunc is called for {0}", SelectedTemplateID));
            try
            {
                // At least one signer row is required.
                if (CountRecipients(Constants.RecipientTypes.Signer) == 0)
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_OneSigner"]), "Warning");
                }
                else if (CountRecipients(Constants.RecipientTypes.Prefill) > 1)
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_OnePrefill"]), "Warning");
                }
                else if (FileCount > 10)
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_MoreThan10Files"]), "Warning");
                }
                else if (TemplateRoleBasicInfo.Any(tr => string.IsNullOrEmpty(tr.RecipientEmail)) || TemplateRoleBasicInfo.Any(tr => string.IsNullOrEmpty(tr.RecipientName)))
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_RecipientEmpty"]), "Warning");

                }
                else if (TemplateRoleBasicInfo.Any(tr => !CommonHelper.IsEmail(tr.RecipientEmail)))
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_InvalidEmail"]), "Warning");

                }
                else if (!SignInSequence && CheckMultipleSigner(Constants.RecipientTypes.Signer))
                {
                    IsPrintEnabled = true;
                    IsBackEnabled = true;
                    MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_SameSigner"]), "Warning");
                }
                else if (CheckSequenceOrder())
                {
                    // status and message are captured by the background task and read later by the
                    // continuations.
                    bool status = false;
                    string message = string.Empty;
                    ProgressBarVisibilty = Visibility.Visible;
                    CancellationTokenSource tokenSendSource = new CancellationTokenSource();
                    CancellationToken token = tokenSendSource.Token;

                    // File reading, encoding and the API call run off the UI thread so the
                    // progress bar can show.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            TemplateDataRequest apitemplateDataRequest = new TemplateDataRequest();
                            List<APIEnvelopeDocumentRequest> lstAPIEnvelopeDocumentRequest = new List<APIEnvelopeDocumentRequest>();
                            apitemplateDataRequest.TemplateID = SelectedTemplateID;
                            apitemplateDataRequest.Subject = Subject;
                            apitemplateDataRequest.Body = Body;
                            apitemplateDataRequest.SignInSequence = SignInSequence;
                            // The request carries the encrypted token from the registry service
                            // together with the edited subject, body and sequencing flag.
                            apitemplateDataRequest.AuthToken = App.RegistryService.GetEncryptedToken();
                            apitemplateDataRequest.CreatedSource = Constants.CreatedSource.ZenviTec;
                            // Converts the UI rows to API role objects; row id, enabled state and
                            // action status are not sent.
                            apitemplateDataRequest.TemplateRoleRecipientMapping = FillTemplateRoles(TemplateRoleBasicInfo.ToList());
                            foreach (var item in FileInfo)
                            {
                                // Each file is read whole into memory and sent as Base64 text.
                                string fileBase64 = Convert.ToBase64String(File.ReadAllBytes(item.FilePath));
                                lstAPIEnvelopeDocumentRequest.Add(new APIEnvelopeDocumentRequest()
                                {
                                    Name = item.FileName,
                                    DocumentBase64Data = fileBase64,
                                    IsNewDocumentUpload = TemplateType == Constants.TemplateOrRuleType.Rule || TemplateType == Constants.TemplateOrRuleType.MasterRule ? false : true,
                                    IsUploadBefore = false
                                });
                            }
                            apitemplateDataRequest.Documents = lstAPIEnvelopeDocumentRequest;
                            ResponseMessageForSendEnvelope response = App.RSignAPIHelper.SendEnvelopeFromTemplateOrRule(apitemplateDataRequest, TemplateType);
                            App.Logger.Log(LogLevels.ERROR, response.StatusCode.ToString());
                            // Any status other than 200 OK is a failure; a blank server message is
                            // replaced by a default text.
                            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                            {
                                message = string.IsNullOrEmpty(response.Message) ? "Error while sending the envelope." : response.Message;
                                status = false;
                                App.Logger.Log(LogLevels.ERROR, message);
                                // Cancelling the source makes the throw below leave through the
                                // OperationCanceledException handler and also cancels the
                                // confirmation continuation, which was registered with this token.
                                tokenSendSource.Cancel();
                                if (token.IsCancellationRequested)
                                {
                                    token.ThrowIfCancellationRequested();
                                }
                            }

                            else
                            {
                                status = true;
                                // On success the server message and the envelope code are joined
                                // into the text passed to the confirmation event.
                                message = string.Format("{0} Envelope code is {1}", response.Message, response.EnvelopeCode);
                                App.Logger.Log(LogLevels.TRACE, message);
                            }

                        }
                        catch (OperationCanceledException)
                        {
                            IsPrintEnabled = true;
                            IsBackEnabled = true;
                            App.Logger.Log(LogLevels.TRACE, "Error while sending the envelope. " + message);
                            MessageBox.Show("Error while sending the envelope.", "Warning");
                            return;
                        }
                        catch (Exception ex)
                        {
                            IsPrintEnabled = true;
                            IsBackEnabled = true;
                            status = false;
                            App.Logger.Log(LogLevels.TRACE, "Error while sending the envelope. " + ex.Message);
                            MessageBox.Show("Error while sending the envelope. " + ex.Message, "Warning");
                            return;
                        }
                        finally
                        {
                            // The token source is disposed here once the send is done, whether it
                            // succeeded or failed.
                            tokenSendSource.Dispose();
                        }
                    }, token).ContinueWith((_) =>
                    {
                        Visibility result = Visibility.Hidden;
                        ProgressBarVisibilty = Visibility.Hidden;
                        return result;
                    }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext()
                    ).ContinueWith(prev =>
                    {
                        if (status)
                        {
                            OpenConfirmationEvent(message);
                        }
                    }, token, TaskContinuationOptions.NotOnCanceled, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception ex)
            {
                ProgressBarVisibilty = Visibility.Hidden;
                IsPrintEnabled = false;
                IsBackEnabled = true;
                App.Logger.Log(LogLevels.ERROR, ex.ToString());
                MessageBox.Show("Error while sending the envelope.", "Warning");
            }
        }

        /// <summary>
        /// Passes the current TemplateType to the subscriber; an exception, including a missing
        /// subscriber, is only logged.
        /// </summary>
        private void BackTemplateFunc(string t)
        {
            App.Logger.Log(LogLevels.TRACE, "BackTemplateFunc is called");
            try
            {
                BackTemplateEvent(TemplateType);
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        /// <summary>
        /// Adds an empty signer row; with sequencing on it gets the next number after the highest
        /// Order, so orders 1, 2, 0 give 3, otherwise it gets 1.
        /// </summary>
        private void AddRecipientFunc(string t)
        {
            App.Logger.Log(LogLevels.TRACE, "AddRecipientFunc is called");
            try
            {
                int order = 1;
                if (SignInSequence && TemplateRoleBasicInfo.Count > 0)
                {
                    order = TemplateRoleBasicInfo.Max(s => s.Order.Value) + 1;
                }
                TemplateRoleBasicInfo.Add(new TemplateRecipientList()
                {
                    RowId = RowId = RowId + 1,
                    RecipientTypeID = Constants.RecipientTypes.Signer,
                    ActionStatus = "A",
                    Order = order,
                    IsRowEnable = SignInSequence ? false : true,
                    RoleID = Guid.Empty
                });
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }
        /// <summary>
        /// Same as AddRecipientFunc, but the signer row is filled with the signed-in user's email
        /// and name from the registry service.
        /// </summary>
        private void AddMeRecipientFunc(string param)
        {
            App.Logger.Log(LogLevels.TRACE, "AddMeRecipientFunc is called");
            try
            {
                int order = 1;
                if (SignInSequence && TemplateRoleBasicInfo.Count > 0)
                {
                    order = TemplateRoleBasicInfo.Max(s => s.Order.Value) + 1;
                }
                TemplateRoleBasicInfo.Add(new TemplateRecipientList()
                {
                    RowId = RowId = RowId + 1,
                    RecipientEmail = App.RegistryService.UserEmail,
                    RecipientName = App.RegistryService.Username,
                    RecipientTypeID = Constants.RecipientTypes.Signer,
                    ActionStatus = "A",
                    Order = order,
                    IsRowEnable = SignInSequence ? false : true,
                    RoleID = Guid.Empty
                });
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }
        /// <summary>
        /// Removes the given row and renumbers what is left; a null item or any other failure is
        /// only logged, and an item that is not a row does nothing.
        /// </summary>
        private void DeleteRecipient(object item)
        {
            App.Logger.Log(LogLevels.TRACE, "DeleteRecipient is called");
            try
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                TemplateRecipientList recipient = item as TemplateRecipientList;
                TemplateRoleBasicInfo.Remove(recipient);
                // Renumbering is skipped once the list is empty.
                if (TemplateRoleBasicInfo.Count > 0)
                {
                    SignInSequenceChange(SignInSequence);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        /// <summary>
        /// Counts the rows of the given recipient type.
        /// </summary>
        private int CountRecipients(Guid RecipientType)
        {
            int count = 0;
            foreach (TemplateRecipientList item in TemplateRoleBasicInfo)
            {
                if (item.RecipientTypeID == RecipientType)
                {
                    count = count + 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns true when two or more rows of the given type share an email.
        /// </summary>
        private bool CheckMultipleSigner(Guid RecipientType)
        {
            bool result = false;
            // Emails are trimmed and compared without regard to case. A null email among the rows
            // would throw in Trim. Print only gets here after the empty-email check has passed.
            var itemsGroupedByEmail = TemplateRoleBasicInfo.Where(x => x.RecipientTypeID == RecipientType).ToList().GroupBy(x => x.RecipientEmail.Trim(), StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1)
                   .Select(y => new { Element = y.Key, Counter = y.Count() }).ToList();
            // Every group left after the filter has more than one row, so any non-empty list gives
            // true.
            if (itemsGroupedByEmail.Count > 0)
            {
                result = itemsGroupedByEmail.Any(x => x.Counter > 1);
            }
            return result;
        }
        /// <summary>
        /// Builds fresh rows from the API roles, sorted by Order and then by creation time; it also
        /// clears the bound rows. On an error it logs and returns the rows built so far.
        /// </summary>
        private ObservableCollection<TemplateRecipientList> FillTemplateRoles(List<RoleDetails> apiRoleDetails)
        {

            ObservableCollection<TemplateRecipientList> lstTemplateRecipientInfo = new ObservableCollection<TemplateRecipientList>();
            try
            {
                if (TemplateRoleBasicInfo != null)
                {
                    TemplateRoleBasicInfo.Clear();
                }
                foreach (RoleDetails item in apiRoleDetails.OrderBy(o => o.Order).ThenBy(o => o.CreatedDateTime).ToList())
                {
                    TemplateRecipientList templateRecipientList = new TemplateRecipientList();
                    templateRecipientList.RoleID = item.ID;
                    templateRecipientList.TemplateID = item.TemplateID;
                    templateRecipientList.RecipientTypeID = item.RoleTypeID;
                    templateRecipientList.RoleName = item.RoleName;
                    // Prefill rows are filled with the signed-in user's name, marked with "(P)",
                    // and email, and their prefill flag is off; other rows take the role name as
                    // recipient name and get no email, so the user must enter one before printing.
                    if (item.RoleTypeID == Constants.RecipientTypes.Prefill)
                    {
                        templateRecipientList.RecipientName = App.RegistryService.GetUsername() + "(P)";
                        templateRecipientList.RecipientEmail = App.RegistryService.GetUserEmail();
                        templateRecipientList.IsPrefillEnabled = false;
                    }
                    else
                    {
                        templateRecipientList.RecipientName = item.RoleName;
                        templateRecipientList.IsPrefillEnabled = true;
                    }
                    templateRecipientList.Order = item.Order;
                    // Loaded rows are marked "U", while rows created by the add commands are
                    // marked "A".
                    templateRecipientList.ActionStatus = "U";
                    templateRecipientList.CreatedDateTime = item.CreatedDateTime;
                    // Only signer rows start enabled; SignInSequenceChange then sets the final
                    // state.
                    if (item.RoleTypeID == Constants.RecipientTypes.Signer)
                    {
                        templateRecipientList.IsRowEnable = true;
                    }
                    else
                    {
                        templateRecipientList.IsRowEnable = false;
                    }

                    templateRecipientList.RowId = RowId = RowId + 1;
                    lstTemplateRecipientInfo.Add(templateRecipientList);
                }

                return lstTemplateRecipientInfo;
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
                return lstTemplateRecipientInfo;
            }
        }
        /// <summary>
        /// Maps the edited rows into the API role type for the send request, stamping each with the
        /// current time; on an error it returns the rows mapped so far.
        /// </summary>
        private List<TemplateRoleBasicInfo> FillTemplateRoles(List<TemplateRecipientList> apiRoleDetails)
        {
            List<TemplateRoleBasicInfo> lstTemplateRecipientInfo = new List<TemplateRoleBasicInfo>();
            try
            {
                foreach (TemplateRecipientList item in apiRoleDetails)
                {
                    TemplateRoleBasicInfo templateRecipientList = new TemplateRoleBasicInfo();
                    templateRecipientList.RoleID = item.RoleID;
                    templateRecipientList.TemplateID = item.TemplateID;
                    templateRecipientList.RecipientTypeID = item.RecipientTypeID;
                    templateRecipientList.RoleName = item.RoleName;
                    templateRecipientList.RecipientName = item.RecipientName;
                    templateRecipientList.RecipientEmail = item.RecipientEmail;
                    templateRecipientList.Order = item.Order;
                    templateRecipientList.RoleType = item.RoleType;
                    templateRecipientList.CreatedDateTime = DateTime.Now;
                    lstTemplateRecipientInfo.Add(templateRecipientList);
                }
                return lstTemplateRecipientInfo;
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
                return lstTemplateRecipientInfo;
            }
        }
        /// <summary>
        /// Checks the distinct row orders: order 1 must be present and the sorted values must have
        /// no gaps. Each failure re-enables the buttons and shows its own message.
        /// </summary>
        private bool CheckSequenceOrder()
        {
            bool isValidSequnce = true;
            // Sorted before Distinct so the list is in ascending order; CC and prefill rows add 0
            // here after renumbering.
            List<int?> distinctOrder = TemplateRoleBasicInfo.OrderBy(o => o.Order).Select(o => o.Order).Distinct().ToList();
            isValidSequnce = distinctOrder.Any(x => x == 1);
            if (!isValidSequnce)
            {
                IsPrintEnabled = true;
                IsBackEnabled = true;
                MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_FirstSequenceOrder"]), "Warning");
                return isValidSequnce;
            }
            // Subtracting each value's index gives one constant for a run without gaps: 0, 1, 2
            // gives 0, 0, 0 and passes, while 1, 2, 4 gives 1, 1, 2 and fails.
            isValidSequnce = !distinctOrder.Select((i, j) => i - j).Distinct().Skip(1).Any();
            if (!isValidSequnce)
            {
                IsPrintEnabled = true;
                IsBackEnabled = true;
                MessageBox.Show(Convert.ToString(App.MinoZoResource["PrintError_SequenceOrder"]), "Warning");
                return isValidSequnce;
            }
            return isValidSequnce;
        }
    }
}
