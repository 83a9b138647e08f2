using System.Reflection;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// MVVM Light's ViewModelBase asks WPF whether it runs in the designer through DependencyPropertyDescriptor,
    /// which Mono's WindowsBase leaves unimplemented: the answer (false, not in the designer) is given beforehand.
    /// </summary>
    public static class DesignMode
    {
        public static void Off()
        {
            typeof(GalaSoft.MvvmLight.ViewModelBase).Assembly.GetType("GalaSoft.MvvmLight.Helpers.DesignerLibrary")
                .GetField("_isInDesignMode", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (bool?)false);
        }
    }
}
