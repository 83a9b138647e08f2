/*
 * Code-behind for the G1000_PFD control; it only loads its XAML.
 */
using System.Windows.Controls;


namespace DorneZa.SimLauncherX.Views
{
    public partial class G1000_PFD : UserControl
    {
        public G1000_PFD()
        {
            InitializeComponent();
        }
    }
}
