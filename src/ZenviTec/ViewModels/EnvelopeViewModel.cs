using System;

namespace ZenviTec.ViewModels
{
    /// <summary>
    /// An envelope made with ZenviTec; IdChanged is called when Id changes.
    /// </summary>
    public class EnvelopeViewModel : BaseViewModel
    {
        private Guid _id;
        public Guid Id
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(nameof(Id));
                    IdChanged?.Invoke();
                }
            }
        }

        public Action IdChanged { get; set; }
    }
}
