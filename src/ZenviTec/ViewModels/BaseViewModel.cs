using System.ComponentModel;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for the views' bindings.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
