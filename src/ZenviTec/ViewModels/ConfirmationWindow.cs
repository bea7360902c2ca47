namespace ZenviTec.ViewModels
{
    /// <summary>
    /// View model of the confirmation screen shown after a send: the service's message.
    /// </summary>
    public class ConfirmationWindow : BaseViewModel
    {
        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
    }
}
