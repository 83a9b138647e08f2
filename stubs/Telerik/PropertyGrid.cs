// Stands in for Telerik UI for WPF: the property grid's collection editor.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public class CollectionEditor : Control
    {
    }
}
