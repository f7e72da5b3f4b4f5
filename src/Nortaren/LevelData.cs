/*
 * Holds the display values for one level entry as bindable properties. Each setter stores a new
 * value and raises PropertyChanged with that property's own name, so bound views refresh. Setting
 * a value equal to the current one raises nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Nortaren
{
    public class LevelData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter calls this
        /// with no argument and the event still carries the right property name.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        string imageSource;
        public string ImageSource
        {
            get { return imageSource; }
            // The inequality check stops bindings from getting an event when the same string is
            // set again; every other setter in this class uses the same pattern.
            set { if (imageSource != value) { imageSource = value; OnPropertyChanged(); } }
        }
        string numberSource;
        public string NumberSource
        {
            get { return numberSource; }
            set { if (numberSource != value) { numberSource = value; OnPropertyChanged(); } }
        }
        string recordTimeSource;
        public string RecordTimeSource
        {
            get { return recordTimeSource; }
            set { if (recordTimeSource != value) { recordTimeSource = value; OnPropertyChanged(); } }
        }
        bool replayVisible;
        public bool ReplayVisible
        {
            get { return replayVisible; }
            set { if (replayVisible != value) { replayVisible = value; OnPropertyChanged(); } }
        }
        bool star1Visible;
        public bool Star1Visible
        {
            get { return star1Visible; }
            set { if (star1Visible != value) { star1Visible = value; OnPropertyChanged(); } }
        }
        bool star2Visible;
        public bool Star2Visible
        {
            get { return star2Visible; }
            set { if (star2Visible != value) { star2Visible = value; OnPropertyChanged(); } }
        }
        bool star3Visible;
        public bool Star3Visible
        {
            get { return star3Visible; }
            set { if (star3Visible != value) { star3Visible = value; OnPropertyChanged(); } }
        }
        Color colorContentSource;
        /// <summary>
        /// This colour type comes from System.Drawing, the only colour namespace this file imports.
        /// </summary>
        public Color ColorContentSource
        {
            get { return colorContentSource; }
            set { if (colorContentSource != value) { colorContentSource = value; OnPropertyChanged(); } }
        }
        double textSizeMedium;
        public double TextSizeMedium
        {
            get { return textSizeMedium; }
            set { if (textSizeMedium != value) { textSizeMedium = value; OnPropertyChanged(); } }
        }
        
        /// <summary>
        /// Leaves every property at its default: null strings, false flags, a default colour and
        /// zero text size.
        /// </summary>
        public LevelData()
        {

        }

        /// <summary>
        /// Sets only NumberSource, so 7 becomes "7". The setter runs PropertyChanged?.Invoke, but
        /// no handler can be attached yet during construction, so nothing is notified.
        /// </summary>
        public LevelData(int _number)
        {
            NumberSource = _number.ToString();
        }
    }
}
