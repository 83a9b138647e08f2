// Stands in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack): the common file and folder dialogs, shown through the WinForms dialogs.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; set; }

        public string ExtensionList { get; set; }

        internal string ToFilterString()
        {
            return DisplayName + "|" + ExtensionList;
        }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        private readonly Collection<CommonFileDialogFilter> filters = new Collection<CommonFileDialogFilter>();

        public string Title { get; set; }

        public string InitialDirectory { get; set; }

        public string DefaultFileName { get; set; }

        public string DefaultExtension { get; set; }

        /// <summary>
        /// AddToMostRecentlyUsedList, ShowHiddenItems and ShowPlacesList are stored but never reach
        /// the WinForms dialog in this stub, unlike the library, which passes them to the shell
        /// dialog as options.
        /// </summary>
        public bool AddToMostRecentlyUsedList { get; set; }

        public bool ShowHiddenItems { get; set; }

        public bool ShowPlacesList { get; set; }

        public bool EnsurePathExists { get; set; }

        public bool EnsureFileExists { get; set; }

        public Collection<CommonFileDialogFilter> Filters
        {
            get { return filters; }
        }

        public string FileName { get; protected set; }

        /// <summary>Index of the filter the user picked, counted from 0.</summary>
        public int SelectedFileTypeIndex { get; protected set; }

        public CommonFileDialogResult ShowDialog()
        {
            return ShowDialog(IntPtr.Zero);
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            IWin32Window owner = ownerWindowHandle == IntPtr.Zero ? null : new Owner(ownerWindowHandle);
            return Show(owner) == DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        protected abstract DialogResult Show(IWin32Window owner);

        protected DialogResult ShowFileDialog(FileDialog dialog, IWin32Window owner)
        {
            dialog.Title = Title;
            dialog.InitialDirectory = InitialDirectory;
            dialog.FileName = DefaultFileName;
            dialog.DefaultExt = DefaultExtension;
            dialog.CheckPathExists = EnsurePathExists;
            dialog.CheckFileExists = EnsureFileExists;
            dialog.Filter = string.Join("|", filters.Select(f => f.ToFilterString()));
            DialogResult result = dialog.ShowDialog(owner);
            FileName = dialog.FileName;
            SelectedFileTypeIndex = dialog.FilterIndex - 1;
            return result;
        }

        /// <summary>
        /// Does nothing in this stub; the library's Dispose releases the native dialog.
        /// </summary>
        public void Dispose()
        {
        }

        private class Owner : IWin32Window
        {
            public Owner(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        protected override DialogResult Show(IWin32Window owner)
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory })
                {
                    DialogResult result = dialog.ShowDialog(owner);
                    FileName = dialog.SelectedPath;
                    return result;
                }
            }

            using (var dialog = new OpenFileDialog { Multiselect = Multiselect })
            {
                return ShowFileDialog(dialog, owner);
            }
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public bool AlwaysAppendDefaultExtension { get; set; }

        protected override DialogResult Show(IWin32Window owner)
        {
            using (var dialog = new SaveFileDialog { AddExtension = AlwaysAppendDefaultExtension })
            {
                return ShowFileDialog(dialog, owner);
            }
        }
    }
}
