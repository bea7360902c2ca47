/*
 * Holds the state of the print options screen and runs its send. The chosen action starts from the
 * registry's default, and CheckEnvelopeStatus fills the existing-envelope flag and the draft list
 * on a worker task. SendFunc copies its inputs on the UI thread. On a worker it then either
 * fetches the template and rule list for one click or calls Upload. Its continuation runs back on
 * the UI thread: it re-enables Send and then raises NextTemplateEvent or OpenConfirmationEvent, or
 * shows the error. CancelFunc only reports through PrintSuccess.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using ZenviTec.Helpers;
using ZenviTec.Models;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using PrintActions = ZenviTec.PInvokeRestAPI.Helpers.APIConstants.PrintActions;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// View model of the print options screen: lists the printed files and sends them to a new,
    /// the current or a draft envelope, to a new template, or on to one click through a template
    /// or rule.
    /// </summary>
    public class PrintOptions : BaseViewModel
    {
        /// <summary>
        /// NextTemplateEvent handlers get an object[] of action, template list and files;
        /// OpenConfirmationEvent handlers get the service's message.
        /// </summary>
        public delegate void NextTemplateDelegate(object value);
        public delegate void OpenConfirmationDelegate(string value);
        public event NextTemplateDelegate NextTemplateEvent;
        public event OpenConfirmationDelegate OpenConfirmationEvent;

        /// <summary>
        /// Invoked with true by CancelFunc.
        /// </summary>
        public Action<bool> PrintSuccess;

        private ObservableCollection<FileDetails> _fileInfo;
        private int _printOptionChecked;
        private bool _isExistingEnvelopeEnabled;
        private List<UserDrafts> _userDrafts = new List<UserDrafts>();
        private UserDrafts _selectedDraft;
        private Visibility _progressBarVisibilty = Visibility.Hidden;
        /// <summary>
        /// Starts true; SendFunc keeps it false while a send runs.
        /// </summary>
        private bool _isSendEnabled = true;

        public ObservableCollection<FileDetails> FileInfo
        {
            get => _fileInfo;
            set
            {
                _fileInfo = value;
                OnPropertyChanged(nameof(FileInfo));
            }
        }

        /// <summary>
        /// The chosen action, one of APIConstants.PrintActions.
        /// </summary>
        public int PrintOptionChecked
        {
            get => _printOptionChecked;
            set
            {
                _printOptionChecked = value;
                OnPropertyChanged(nameof(PrintOptionChecked));
            }
        }

        /// <summary>
        /// True when the current envelope still takes documents.
        /// </summary>
        public bool IsExistingEnvelopeEnabled
        {
            get => _isExistingEnvelopeEnabled;
            set
            {
                _isExistingEnvelopeEnabled = value;
                OnPropertyChanged(nameof(IsExistingEnvelopeEnabled));
            }
        }

        public List<UserDrafts> UserDrafts
        {
            get => _userDrafts;
            set
            {
                _userDrafts = value;
                OnPropertyChanged(nameof(UserDrafts));
            }
        }

        public UserDrafts SelectedDraft
        {
            get => _selectedDraft;
            set
            {
                _selectedDraft = value;
                OnPropertyChanged(nameof(SelectedDraft));
            }
        }

        public Visibility ProgressBarVisibilty
        {
            get => _progressBarVisibilty;
            set
            {
                _progressBarVisibilty = value;
                OnPropertyChanged(nameof(ProgressBarVisibilty));
            }
        }

        public bool IsSendEnabled
        {
            get => _isSendEnabled;
            set
            {
                _isSendEnabled = value;
                OnPropertyChanged(nameof(IsSendEnabled));
            }
        }

        public DelegateCommand<string> SendCommand => new DelegateCommand<string>(SendFunc);
        public DelegateCommand<string> CancelCommand => new DelegateCommand<string>(CancelFunc);

        public PrintOptions()
        {
            // The registry's enum value is used as a PrintActions number, so both must share one
            // numbering.
            PrintOptionChecked = (int)App.RegistryService.DefaultPrintAction;
        }

        /// <summary>
        /// Asks the service whether the current envelope still takes documents and which drafts
        /// the user has.
        /// </summary>
        public void CheckEnvelopeStatus()
        {
            App.Logger.Log(LogLevels.TRACE, "CheckEnvelopeStatus is called");
            // The token and envelope id are read on the UI thread, before the task starts.
            string token = App.RegistryService.GetEncryptedToken();
            string envelopeId = App.RegistryService.GetEnvelopeId();
            ProgressBarVisibilty = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // When there is no current envelope id, the status call is skipped and the
                    // option stays off.
                    IsExistingEnvelopeEnabled = !string.IsNullOrEmpty(envelopeId) && App.RSignAPIHelper.GetEnvelopeStatus(token, envelopeId);
                    // A null draft list becomes an empty one, so FirstOrDefault below gives null
                    // instead of throwing.
                    UserDrafts = App.RSignAPIHelper.GetZenviTecEnvelopeDetails(token, envelopeId).UserDrafts ?? new List<UserDrafts>();
                    SelectedDraft = UserDrafts.FirstOrDefault();
                }
                catch (Exception ex)
                {
                    // A failure is only logged; values already set are kept and the bar is still
                    // hidden below.
                    App.Logger.Log(LogLevels.ERROR, ex);
                }
                ProgressBarVisibilty = Visibility.Hidden;
            });
        }

        private void SendFunc(string parameter)
        {
            // Inputs are copied before the task, so changes made on the screen during the send do
            // not reach it.
            int action = PrintOptionChecked;
            App.Logger.Log(LogLevels.TRACE, $"SendFunc is called for action {action}");
            string token = App.RegistryService.GetEncryptedToken();
            List<FileDetails> files = FileInfo?.ToList() ?? new List<FileDetails>();
            // Null when no draft is selected; only a draft send uses it.
            string draftId = SelectedDraft?.DraftID.ToString();
            IsSendEnabled = false;
            ProgressBarVisibilty = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                // One click uploads nothing yet. It fetches the user's templates and rules for the
                // next screen, and a non-OK status or missing data fails the task with the
                // service's message.
                if (action == PrintActions.SendToOneClick)
                {
                    TemplateListResponse list = App.RSignAPIHelper.GetTemplateAndRuleList(token, App.RegistryService.GetUserEmail());
                    if (list.StatusCode != HttpStatusCode.OK || list.Data == null)
                        throw new InvalidOperationException(list.Message);
                    // Cast to object so both branches give the same task result type.
                    return (object)list.Data;
                }
                return Upload(action, token, files, draftId);
            }).ContinueWith(prev =>
            {
                // Runs on the UI thread whatever the outcome, so Send and the bar are always
                // restored.
                IsSendEnabled = true;
                ProgressBarVisibilty = Visibility.Hidden;
                if (prev.IsFaulted)
                {
                    // GetBaseException unwraps the AggregateException so that the shown text is
                    // the thrown message, e.g. PrintError_NoFiles.
                    string message = prev.Exception.GetBaseException().Message;
                    App.Logger.Log(LogLevels.ERROR, message);
                    MessageBox.Show(message, "Warning");
                }
                else if (action == PrintActions.SendToOneClick)
                    NextTemplateEvent?.Invoke(new object[] { action, prev.Result, FileInfo });
                else
                    OpenConfirmationEvent?.Invoke((string)prev.Result);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Uploads the files to the envelope or template of the action and returns the service's
        /// message; the envelope that took them becomes the current one. Throws with the service's
        /// message on failure.
        /// </summary>
        private string Upload(int action, string token, List<FileDetails> files, string draftId)
        {
            // An empty file list fails before any envelope is created.
            if (files.Count == 0)
                throw new InvalidOperationException(Convert.ToString(App.MinoZoResource["PrintError_NoFiles"]));
            string envelopeId;
            // A new envelope or new template gets a fresh id from InitializeEnvelope. An existing
            // send uses the stored current envelope, and any other action, a draft, uses draftId.
            if (action == PrintActions.SendToNewEnvelope || action == PrintActions.CreateNewTemplate)
                envelopeId = App.RSignAPIHelper.InitializeEnvelope(token, action, string.Empty);
            else if (action == PrintActions.SendToExistingEnvelope)
                envelopeId = App.RegistryService.GetEnvelopeId();
            else
                envelopeId = draftId;
            // E.g. a draft send with no draft selected has draftId null and stops here with
            // PrintError_NoEnvelope.
            if (string.IsNullOrEmpty(envelopeId))
                throw new InvalidOperationException(Convert.ToString(App.MinoZoResource["PrintError_NoEnvelope"]));

            // Each file is read whole and base64 encoded into its own request, all with the same
            // envelope and action; new Guid throws if the id text is not a Guid.
            var requests = files.Select(file => new UploadLocalDocumentRequest
            {
                FileName = file.FileName,
                EnvelopeId = new Guid(envelopeId),
                DocumentBase64Data = Convert.ToBase64String(File.ReadAllBytes(file.FilePath)),
                PrintActions = action
            }).ToList();

            // All files go in one call; a non-OK status fails the send with the service's message.
            UploadLocalDocumentResponse response = App.RSignAPIHelper.UploadMultiLocalDocument(token, requests, action);
            if (response.StatusCode != HttpStatusCode.OK)
                throw new InvalidOperationException(response.Message);
            // A new template does not replace the current envelope id, so a later
            // SendToExistingEnvelope still goes to the last envelope.
            if (action != PrintActions.CreateNewTemplate)
                App.RegistryService.SetEnvelopeId(envelopeId);
            return response.Message;
        }

        private void CancelFunc(string parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "CancelFunc is called");
            PrintSuccess?.Invoke(true);
        }
    }
}
