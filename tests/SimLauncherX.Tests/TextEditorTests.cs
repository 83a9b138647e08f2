using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.SimLauncherX.Views;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Xunit;

namespace SimLauncherX.Tests
{
    public class TextEditorTests
    {
        // Saving an edited file keeps what it held in the editor's *.SimLauncherX_Backup.* copy and clears the
        // unsaved mark; a failed save keeps it. TextEditorWindow's constructor needs its XAML (the view model is its
        // DataContext), which the WPF stand-in does not load: the test makes the window without it and answers for it
        // with the document.
        [Fact]
        public void SaveWritesTheDocumentAndBacksUpTheFile()
        {
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            DesignMode.Off();
            string file = Path.Combine(DatabaseTests.NewFolder(), "fsx.cfg");
            File.WriteAllText(file, "[Main]\r\nUser Objects=Airplane\r\n");
            var vm = new TextEditorViewModel { TextEditorWindow = (TextEditorWindow)FormatterServices.GetUninitializedObject(typeof(TextEditorWindow)) };
            Messenger.Default.Register<RequestTextEditorDocumentMessage>(this, m => m.Action(new TxtFormatProvider().Import(new MemoryStream(Encoding.UTF8.GetBytes("[Main]\r\nUser Objects=Boat\r\n")))));
            try
            {
                vm.FileName = file;
                vm.IsDirty = true;
                Assert.Equal("fsx.cfg*", vm.Title);

                vm.SaveDocumentCommand.Execute(null);
                Assert.Equal("[Main]\r\nUser Objects=Boat\r\n", File.ReadAllText(file));
                Assert.Equal("[Main]\r\nUser Objects=Airplane\r\n", File.ReadAllText(file + ".SimLauncherX_Backup.cfg"));
                Assert.False(vm.IsDirty);
                Assert.Equal("fsx.cfg", vm.Title);

                // A save that fails (here: its folder is gone) is told and leaves the changes marked unsaved.
                DispatcherHelper.Reset();
                DispatcherHelper.Initialize();
                vm.FileName = Path.Combine(Path.GetDirectoryName(file), "gone", "fsx.cfg");
                vm.IsDirty = true;
                vm.SaveDocumentCommand.Execute(null);
                Assert.True(vm.IsDirty);
            }
            finally
            {
                DispatcherHelper.Reset();
                Messenger.Default.Unregister(this);
            }
        }
    }
}
