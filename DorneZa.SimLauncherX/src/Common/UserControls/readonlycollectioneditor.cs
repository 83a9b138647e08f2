/*
 * Subclasses Telerik's property-grid collection editor without adding any behaviour; its
 * constructor is empty.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    public class ReadOnlyCollectionEditor : Telerik.Windows.Controls.Data.PropertyGrid.CollectionEditor
    {
        public ReadOnlyCollectionEditor()
        {
	    }
    }
}
