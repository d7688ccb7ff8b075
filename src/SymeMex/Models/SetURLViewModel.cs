using SymeMex.Operations.Commands;

namespace SymeMex.Models
{
    /// <summary>
    /// View model behind the server URL screen: the sync server address and whether the
    /// subscription directory finds it instead.
    /// </summary>
    public class SetURLViewModel : BaseViewModel
    {
        private string _url;
        private bool _useSubsServer;

        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                RaisePropertyChanged("Url");
            }
        }

        public bool UseSubsServer
        {
            get { return _useSubsServer; }
            set
            {
                _useSubsServer = value;
                RaisePropertyChanged("UseSubsServer");
            }
        }

        public void Load()
        {
            Url = Settings.Instance.Url;
            UseSubsServer = Settings.Instance.UseSubsServer;
        }

        public void Save()
        {
            Settings.Instance.Url = (Url ?? string.Empty).Trim();
            Settings.Instance.UseSubsServer = UseSubsServer;
            Settings.Instance.Save();
        }
    }
}
