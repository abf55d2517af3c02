using System.ComponentModel;

namespace BrasaNix.Models
{
    /// <summary>
    /// Base of plain models that notify bindings when a property changes.
    /// </summary>
    public class Observable : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
