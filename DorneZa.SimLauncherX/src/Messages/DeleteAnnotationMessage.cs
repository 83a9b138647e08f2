/*
 * Names a Telerik chart grid-line annotation together with the sender. The constructor stores both
 * references without checks, and the private setters keep either from being replaced later.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls.ChartView;

namespace DorneZa.SimLauncherX.Messages;

public class DeleteAnnotationMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public DeleteAnnotationMessage(object source, CartesianGridLineAnnotation annotation)
    {
        Source = source;
        Annotation = annotation;
    }

    public object Source { get; private set; }
    public CartesianGridLineAnnotation Annotation { get; private set; }
}
