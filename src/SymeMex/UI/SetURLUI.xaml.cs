namespace SymeMex.UI
{
    /// <summary>
    /// Server URL screen: edits Settings.Url and Settings.UseSubsServer, saved on the way back.
    /// </summary>
    public partial class SetURLUI : Base
    {
        public SetURLUI(MainWindow mainwindow)
            : base(mainwindow)
        {
            InitializeComponent();
            Locator.SetURL.Load();
        }

        public override bool Back_Click()
        {
            Locator.SetURL.Save();
            return base.Back_Click();
        }
    }
}
