/*
 * Model of a whole theme: its name, its simulator type, its collections of waiting states, event
 * groups, sounds and favourite events, and which waiting state and event group are active. Setters
 * raise a change by name only when the value differs, and collections and objects are compared by
 * reference. The three convert methods each walk every waiting state. Two of them hand the work to
 * each State, and convertTongueFallbackToStoring maps AirwayObstruction itself.
 */
using System.Collections.ObjectModel;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// A whole theme: its waiting states, event groups, favourite events and sounds.
    /// </summary>
    public class Theme : Notifier
    {
        private string _name = string.Empty;
        public string Name { get { return _name; } set { if (_name == value) return; _name = value; RaisePropertyChanged("Name"); } }

        private int _simulatorType;
        public int SimulatorType { get { return _simulatorType; } set { if (_simulatorType == value) return; _simulatorType = value; RaisePropertyChanged("SimulatorType"); } }

        /// <summary>
        /// Collections start empty, so the convert loops and bindings meet null only if null is
        /// assigned.
        /// </summary>
        private ObservableCollection<State> _waitingStates = new ObservableCollection<State>();
        public ObservableCollection<State> WaitingStates { get { return _waitingStates; } set { if (_waitingStates == value) return; _waitingStates = value; RaisePropertyChanged("WaitingStates"); } }

        private ObservableCollection<EventGroup> _eventGroups = new ObservableCollection<EventGroup>();
        public ObservableCollection<EventGroup> EventGroups { get { return _eventGroups; } set { if (_eventGroups == value) return; _eventGroups = value; RaisePropertyChanged("EventGroups"); } }

        private ObservableCollection<Sound> _sounds = new ObservableCollection<Sound>();
        public ObservableCollection<Sound> Sounds { get { return _sounds; } set { if (_sounds == value) return; _sounds = value; RaisePropertyChanged("Sounds"); } }

        private Favorites _favoriteEvents = new Favorites();
        public Favorites FavoriteEvents { get { return _favoriteEvents; } set { if (_favoriteEvents == value) return; _favoriteEvents = value; RaisePropertyChanged("FavoriteEvents"); } }

        /// <summary>
        /// Holds a reference, not a copy; replacing WaitingStates leaves it unchanged.
        /// </summary>
        private State _activeWaitingState;
        public State ActiveWaitingState { get { return _activeWaitingState; } set { if (_activeWaitingState == value) return; _activeWaitingState = value; RaisePropertyChanged("ActiveWaitingState"); } }

        private EventGroup _activeEventGroup;
        public EventGroup ActiveEventGroup { get { return _activeEventGroup; } set { if (_activeEventGroup == value) return; _activeEventGroup = value; RaisePropertyChanged("ActiveEventGroup"); } }

        /// <summary>
        /// Applies State.convertTongueFallbackStateToShowing to each waiting state in list order;
        /// an empty list does nothing.
        /// </summary>
        public void convertTongueFallbackToShowing()
        {
            foreach (State state in WaitingStates)
                state.convertTongueFallbackStateToShowing();
        }

        public void convertLungSoundLinking()
        {
            foreach (State state in WaitingStates)
                state.convertLungSoundLinking();
        }

        /// <summary>
        /// Undoes the shown airway form before saving: 4 goes back to 0 and 5 back to 3, while 6
        /// stays and keeps TongueFallback on.
        /// </summary>
        public void convertTongueFallbackToStoring()
        {
            foreach (State state in WaitingStates)
            {
                // Any value other than 4, 5 and 6 is left as it is. For example, 3 stays 3, and 6
                // stays 6 while TongueFallback is set.
                if (state.AirwayObstruction == 4)
                    state.AirwayObstruction = 0;
                else if (state.AirwayObstruction == 5)
                    state.AirwayObstruction = 3;
                else if (state.AirwayObstruction == 6)
                    state.TongueFallback = true;
            }
        }
    }
}
