namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Edits a colour; the calling view model is its DataContext and closes it through its OK and
    /// Cancel commands.
    /// </summary>
    public partial class EditColorsDialog
    {
        public EditColorsDialog()
        {
            InitializeComponent();
        }
    }
}
