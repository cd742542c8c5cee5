using System.IO;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Raises change notifications so bound views refresh when these properties are set.
    /// </summary>
    public class Sound : Notifier
    {
        public Sound()
        {

        }

        // File name of the file holding the sound
        private string _fileName = string.Empty;

        public string FileName
        {
            get { return _fileName; }
            // The notification names are string literals, so renaming a property means updating
            // its string too.
            set { _fileName = value; RaisePropertyChanged("FileName"); }
        }

        // Name of the sound that should be displayed
        private string _name = string.Empty;

        public string Name
        {
            get { return _name; }
            set {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        // Stream to play the sound
        private MemoryStream _stream = new MemoryStream();

        public MemoryStream Stream
        {
            get { return _stream; }
            // Replacing the stream does not dispose the previous one; whoever assigned it still
            // owns it.
            set {
                _stream = value;
                RaisePropertyChanged("Stream");
            }
        }
    }
}
