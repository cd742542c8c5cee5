using System.ComponentModel;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Base of the model classes that views bind to; setters raise their change by name.
    /// </summary>
    public class Notifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
