/*
 * Code-behind for the G1000_MFD control; it only loads its XAML.
 */
using System.Windows.Controls;


namespace DorneZa.SimLauncherX.Views
{
    public partial class G1000_MFD : UserControl
    {
        public G1000_MFD()
        {
            InitializeComponent();
        }
    }
}
