/*
 * Model classes for a theme's event lists. An EventGroup and the Favorites group each hold an
 * observable list of named Events that views bind to. Each setter returns early when the new value
 * equals the old one, so setting the same value twice raises no change. Replacing Events raises a
 * change, while adding to the list raises only the collection's own notice.
 */
using System.Collections.ObjectModel;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// A named category of events; Icon is an index into IconSourceConverter.Sources.
    /// </summary>
    public class EventGroup : Notifier
    {
        /// <summary>
        /// Starts empty rather than null, so bindings see a string from the start.
        /// </summary>
        private string _name = string.Empty;
        public string Name { get { return _name; } set { if (_name == value) return; _name = value; RaisePropertyChanged("Name"); } }

        private int _icon;
        public int Icon { get { return _icon; } set { if (_icon == value) return; _icon = value; RaisePropertyChanged("Icon"); } }

        private ObservableCollection<Event> _events = new ObservableCollection<Event>();
        public ObservableCollection<Event> Events { get { return _events; } set { if (_events == value) return; _events = value; RaisePropertyChanged("Events"); } }
    }

    public class Event : Notifier
    {
        private string _name = string.Empty;
        public string Name { get { return _name; } set { if (_name == value) return; _name = value; RaisePropertyChanged("Name"); } }
    }

    /// <summary>
    /// The theme's one group of favourite events.
    /// </summary>
    public class Favorites : Notifier
    {
        private string _name = string.Empty;
        public string Name { get { return _name; } set { if (_name == value) return; _name = value; RaisePropertyChanged("Name"); } }

        private ObservableCollection<Event> _events = new ObservableCollection<Event>();
        public ObservableCollection<Event> Events { get { return _events; } set { if (_events == value) return; _events = value; RaisePropertyChanged("Events"); } }
    }
}
