// Stand-in for the Windows Media Player ActiveX control (AxWMPLib), which exists only on Windows.
// It is no player: it plays nothing and shows nothing; it keeps the movie's URL and a position
// in seconds that is read and set but does not advance.
namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize
    {
        public System.Windows.Forms.AxHost.State OcxState { get; set; }

        public string URL { get; set; }

        private readonly PlayerControls _ctlcontrols = new PlayerControls();
        public PlayerControls Ctlcontrols
        {
            get { return _ctlcontrols; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PlayerControls
    {
        public double currentPosition { get; set; }
    }
}
