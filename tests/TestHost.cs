using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace MasterPlexPlus.Tests
{
    /// <summary>
    /// The parts find their data files (Data\...) under Application.StartupPath, the program's
    /// folder. Under dotnet test that is the test host's folder, so before any test runs its Data
    /// is pointed at the test output's, where the parts' data files are copied.
    /// </summary>
    static class TestHost
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void PointDataAtTestOutput()
        {
            string ours = Path.Combine(Path.GetDirectoryName(typeof(TestHost).Assembly.Location), "Data");
            string host = Path.Combine(Application.StartupPath, "Data");
            if (host == ours)
                return;
            Process.Start("rm", "-rf \"" + host + "\"").WaitForExit();
            Process.Start("ln", "-s \"" + ours + "\" \"" + host + "\"").WaitForExit();
        }
    }
}
