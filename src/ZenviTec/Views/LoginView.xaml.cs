using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZenviTec.ViewModels;

namespace ZenviTec.Views
{
    /// <summary>
    /// A PasswordBox cannot be bound, so its text is handed to Login.Password as it is typed, and
    /// Login.PasswordText is put into the box when it changes (MainWindow clears it that way).
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.OldValue is Login oldLogin)
                    oldLogin.PropertyChanged -= Login_PropertyChanged;
                if (e.NewValue is Login login)
                {
                    login.PropertyChanged += Login_PropertyChanged;
                    PasswordInput.Password = login.PasswordText ?? string.Empty;
                }
            };
        }

        private void Login_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Login.PasswordText))
                Dispatcher.Invoke(() => PasswordInput.Password = ((Login)sender).PasswordText ?? string.Empty);
        }

        private void PasswordInput_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is Login login)
                login.Password = PasswordInput.Password;
        }
    }
}
