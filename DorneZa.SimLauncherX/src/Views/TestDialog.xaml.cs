/*
 * Telerik RadWindow dialog whose code-behind only loads its markup.
 */
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    public partial class TestDialog : RadWindow
    {
        public TestDialog()
        {
            InitializeComponent();
        }
    }
}
