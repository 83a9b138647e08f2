/*
 * Pairs a sender with a CartesianGridLineAnnotation from the Telerik chart library. Both
 * references are kept exactly as passed and are readable but not settable after construction.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls.ChartView;

namespace DorneZa.SimLauncherX.Messages;

public class EditAnnotationMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public EditAnnotationMessage(object source, CartesianGridLineAnnotation annotation)
    {
        Source = source;
        Annotation = annotation;
    }

    public object Source { get; private set; }
    public CartesianGridLineAnnotation Annotation { get; private set; }
}
