using System;
using System.Threading.Tasks;
using System.Windows;
using ZenviTec.Helpers;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// View model of the login screen. Its "login" mode signs in with user name and password, its
    /// "forgot" mode asks the service to mail a password reset link.
    /// </summary>
    public class Login : BaseViewModel
    {
        /// <summary>
        /// Handed back to MainWindow with the signed-in user's info.
        /// </summary>
        public Action<UserInfoResponse> SignInSuccess;

        private string _username;
        private string _password;
        private string _passwordText;
        private string _email;
        private string _errorMessage;
        private string _infoMessage;
        private string _mode;
        private bool _isBusy;

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        /// <summary>
        /// The password used to sign in, as typed into the password box.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// The text the password box shows; the view copies it into the box when it changes.
        /// </summary>
        public string PasswordText
        {
            get => _passwordText;
            set
            {
                _passwordText = value;
                OnPropertyChanged(nameof(PasswordText));
            }
        }

        /// <summary>
        /// Email address the password reset link is sent to.
        /// </summary>
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// The service's answer to a password reset request.
        /// </summary>
        public string InfoMessage
        {
            get => _infoMessage;
            set
            {
                _infoMessage = value;
                OnPropertyChanged(nameof(InfoMessage));
            }
        }

        public Visibility LoginVisibility => _mode == "forgot" ? Visibility.Collapsed : Visibility.Visible;
        public Visibility ForgotPasswordVisibility => _mode == "forgot" ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// True while a call to the service runs; the view shows its progress indicator.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public DelegateCommand<string> SignInCommand => new DelegateCommand<string>(SignInFunc);
        public DelegateCommand<string> ShowLoginCommand => new DelegateCommand<string>(ShowLogin);
        public DelegateCommand<string> ForgotPasswordCommand => new DelegateCommand<string>(ForgotPasswordFunc);

        /// <summary>
        /// Switches the screen to a mode, "login" or "forgot", and clears its messages.
        /// </summary>
        public void ShowLogin(string mode)
        {
            _mode = mode;
            ErrorMessage = string.Empty;
            InfoMessage = string.Empty;
            OnPropertyChanged(nameof(LoginVisibility));
            OnPropertyChanged(nameof(ForgotPasswordVisibility));
        }

        /// <summary>
        /// Signs in, keeps the token, reads the user's info and hands it to SignInSuccess. An empty
        /// field or a refused sign-in only shows ErrorMessage.
        /// </summary>
        private void SignInFunc(string parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "SignInFunc is called");
            if (string.IsNullOrWhiteSpace(Username) || string.IsNullOrEmpty(Password))
            {
                ErrorMessage = Convert.ToString(App.MinoZoResource["Login_EmptyFields"]);
                return;
            }
            string username = Username.Trim(), password = Password;
            ErrorMessage = string.Empty;
            IsBusy = true;
            Task.Factory.StartNew(() =>
            {
                var login = App.RCSApiHelper.AuthenticateUser(username, password);
                App.RegistryService.SetEncryptedToken(login.AccessToken);
                return App.RCSApiHelper.GetUserInfo(login.TokenType, login.AccessToken);
            }).ContinueWith(prev =>
            {
                IsBusy = false;
                if (prev.IsFaulted || prev.Result?.StatusCode != 200)
                {
                    App.Logger.Log(LogLevels.ERROR, "Sign in failed. " + prev.Exception?.GetBaseException().Message);
                    ErrorMessage = Convert.ToString(App.MinoZoResource["Login_Failed"]);
                    return;
                }
                Password = PasswordText = string.Empty;
                SignInSuccess?.Invoke(prev.Result);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Asks the service to mail a reset link to Email and shows its answer.
        /// </summary>
        private void ForgotPasswordFunc(string parameter)
        {
            App.Logger.Log(LogLevels.TRACE, "ForgotPasswordFunc is called");
            if (string.IsNullOrWhiteSpace(Email))
            {
                ErrorMessage = Convert.ToString(App.MinoZoResource["Login_EmptyEmail"]);
                return;
            }
            string email = Email.Trim();
            ErrorMessage = InfoMessage = string.Empty;
            IsBusy = true;
            Task.Factory.StartNew(() => App.RCSApiHelper.ForgotPassword(email, (int)App.RegistryService.SelectedServer))
                .ContinueWith(prev =>
                {
                    IsBusy = false;
                    if (prev.IsFaulted)
                    {
                        App.Logger.Log(LogLevels.ERROR, prev.Exception.GetBaseException());
                        ErrorMessage = Convert.ToString(App.MinoZoResource["Login_ResetFailed"]);
                        return;
                    }
                    string answer = prev.Result?.Message?.Count > 0 ? prev.Result.Message[0].Message : prev.Result?.StatusText;
                    if (prev.Result?.StatusCode == "200")
                        InfoMessage = answer;
                    else
                        ErrorMessage = answer;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
