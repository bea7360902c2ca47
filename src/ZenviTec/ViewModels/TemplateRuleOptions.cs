/*
 * Holds the template or rule choice for a one click send. TemplateList, FileInfo and
 * PrintOptionChecked are set from outside before LoadTemplateRuleList picks plain templates. Each
 * change of TemplateOptionChecked swaps CurrentList and so clears the pick. NextFunc fetches the
 * picked item's details on a worker task and raises NextPrepareEvent on the UI thread. BackFunc
 * raises BackDocumentEvent with the action to return to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using ZenviTec.Helpers;
using ZenviTec.Models;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using Constants = ZenviTec.Helpers.Constants;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// View model of the screen that picks the template or rule for a one click send.
    /// </summary>
    public class TemplateRuleOptions : BaseViewModel
    {
        /// <summary>
        /// NextPrepareEvent handlers get an object[] of id, type, envelope details and files;
        /// BackDocumentEvent handlers get the print action.
        /// </summary>
        public delegate void NextPrepareDelegate(object value);
        public delegate void BackDocumentDelegate(int value);
        public event NextPrepareDelegate NextPrepareEvent;
        public event BackDocumentDelegate BackDocumentEvent;

        private string _templateOptionChecked;
        private Dictionary<Guid, string> _currentList;
        private Guid _selectedTemplateId;
        private Visibility _progressBarVisibilty = Visibility.Hidden;

        /// <summary>
        /// Only handed back through BackDocumentEvent.
        /// </summary>
        public int PrintOptionChecked { get; set; }
        public TemplateOrRuleList TemplateList { get; set; }
        public ObservableCollection<FileDetails> FileInfo { get; set; }

        /// <summary>
        /// One of Constants.TemplateOrRuleType; picks which of TemplateList's dictionaries is shown.
        /// </summary>
        public string TemplateOptionChecked
        {
            get => _templateOptionChecked;
            set
            {
                _templateOptionChecked = value;
                OnPropertyChanged(nameof(TemplateOptionChecked));
                // Any value other than master template, rule or master rule shows the plain
                // templates; a null TemplateList makes CurrentList null.
                CurrentList = value == Constants.TemplateOrRuleType.TemplateMaster ? TemplateList?.masterTemplates
                    : value == Constants.TemplateOrRuleType.Rule ? TemplateList?.rules
                    : value == Constants.TemplateOrRuleType.MasterRule ? TemplateList?.masterRules
                    : TemplateList?.templates;
            }
        }

        public Dictionary<Guid, string> CurrentList
        {
            get => _currentList;
            set
            {
                _currentList = value;
                // A new list always clears the pick, so an id from the previous list cannot be
                // sent on.
                SelectedTemplateId = Guid.Empty;
                OnPropertyChanged(nameof(CurrentList));
            }
        }

        /// <summary>
        /// Id of the template or rule picked from CurrentList; Guid.Empty while none is.
        /// </summary>
        public Guid SelectedTemplateId
        {
            get => _selectedTemplateId;
            set
            {
                _selectedTemplateId = value;
                OnPropertyChanged(nameof(SelectedTemplateId));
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

        public DelegateCommand<string> NextCommand => new DelegateCommand<string>(NextFunc);
        public DelegateCommand<string> BackCommand => new DelegateCommand<string>(BackFunc);

        /// <summary>
        /// Shows the templates of the list that MainWindow has just set.
        /// </summary>
        public void LoadTemplateRuleList()
        {
            App.Logger.Log(LogLevels.TRACE, "LoadTemplateRuleList is called");
            // Setting the type, even to its current value, rebuilds CurrentList and clears the
            // pick.
            TemplateOptionChecked = Constants.TemplateOrRuleType.Template;
        }

        private void NextFunc(string parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "NextFunc is called");
            // Guid.Empty means nothing is picked yet, so a warning is shown and nothing is
            // fetched.
            if (SelectedTemplateId == Guid.Empty)
            {
                MessageBox.Show(Convert.ToString(App.MinoZoResource["TemplateError_Select"]), "Warning");
                return;
            }
            // The id and type are copied before the task, so a change on the screen during the
            // fetch does not alter what is passed on.
            Guid id = SelectedTemplateId;
            string type = TemplateOptionChecked;
            ProgressBarVisibilty = Visibility.Visible;
            Task.Factory.StartNew(() => App.RSignAPIHelper.GetTemplateDetails(App.RegistryService.GetEncryptedToken(), App.RegistryService.GetUserEmail(), id))
                .ContinueWith(prev =>
                {
                    ProgressBarVisibilty = Visibility.Hidden;
                    // A non-OK status or missing details logs and shows the service's message, and
                    // the screen stays as it is.
                    if (prev.Result.StatusCode != HttpStatusCode.OK || prev.Result.EnvelopeDetails == null)
                    {
                        App.Logger.Log(LogLevels.ERROR, prev.Result.Message);
                        MessageBox.Show(prev.Result.Message, "Warning");
                        return;
                    }
                    // The id and type picked here travel with the envelope details and the
                    // original files to the next screen.
                    NextPrepareEvent?.Invoke(new object[] { id, type, prev.Result.EnvelopeDetails, FileInfo });
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BackFunc(string parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "BackFunc is called");
            // Hands back the action chosen earlier so that the print options screen can be shown
            // again with it.
            BackDocumentEvent?.Invoke(PrintOptionChecked);
        }
    }
}
