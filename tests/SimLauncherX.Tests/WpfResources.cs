using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// What the tests' WPF stand-in hands Application.GetResourceStream on to: the part
    /// "/Assembly;component/path" read from that assembly's compiled WPF resources
    /// (Assembly.g.resources); null when the part is not there.
    /// </summary>
    public static class WpfResources
    {
        public static Stream Open(Uri uri)
        {
            string path = uri.OriginalString;
            int component = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (component < 0)
            {
                return null;
            }
            string assemblyName = path.Substring(0, component);
            assemblyName = assemblyName.Substring(assemblyName.LastIndexOf('/') + 1);
            string part = Uri.EscapeUriString(path.Substring(component + ";component/".Length)).ToLowerInvariant();

            using (var resources = Assembly.Load(assemblyName).GetManifestResourceStream(assemblyName + ".g.resources"))
            using (var reader = new ResourceReader(resources))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    if ((string)entry.Key == part)
                    {
                        var copy = new MemoryStream();
                        ((Stream)entry.Value).CopyTo(copy);
                        copy.Position = 0;
                        return copy;
                    }
                }
            }
            return null;
        }
    }
}
