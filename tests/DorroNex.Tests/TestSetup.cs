/*
 * Test-wide setup. The plug-in keeps shared state (the active document, the settings view model,
 * the console that RhinoApp writes to), so tests run one at a time. The user's roaming and local
 * data folders point at a fresh temporary folder, so libraries, accounts and logs written by the
 * tests never touch the real user's files.
 */
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorroNex.Tests
{
    internal static class TestSetup
    {
        [ModuleInitializer]
        internal static void IsolateUserFolders()
        {
            string root = Path.Combine(Path.GetTempPath(), "dorronex-tests-" + Guid.NewGuid().ToString("N"));
            // .NET on Linux answers "" for a special folder that does not exist yet.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(root, "config")).FullName);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(root, "data")).FullName);
        }
    }
}
