using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web.Script.Serialization;

namespace DM2S.Tests
{
    /// <summary>
    /// Runs stubs/dm2_stub.py, the DM-2 stand-in, on a pseudo-terminal at a unique temporary path
    /// and points the program's port setting (Sys.AppSettingsOption.PortName) at it.
    /// The state is JSON text or an object (anonymous types welcome); the keys are described at
    /// the top of stubs/dm2_stub.py. Dispose stops the stand-in.
    /// </summary>
    public sealed class Dm2Stub : IDisposable
    {
        private readonly Process process;

        static Dm2Stub()
        {
            TestPaths.EnsureAppData();
        }

        public Dm2Stub(object state = null)
        {
            Dir = Path.Combine(Path.GetTempPath(), "dm2stub-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            PortPath = Path.Combine(Dir, "ttyDM2");
            StatePath = Path.Combine(Dir, "state.json");
            File.WriteAllText(StatePath, ToJson(state));

            var info = new ProcessStartInfo("python3")
            {
                Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\"", TestPaths.Find("stubs/dm2_stub.py"), PortPath, StatePath),
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine("dm2_stub: " + e.Data); };
            process.BeginErrorReadLine();

            try
            {
                var until = DateTime.Now.AddSeconds(10);
                while (!File.Exists(PortPath))
                {
                    if (process.HasExited || DateTime.Now > until)
                    {
                        throw new InvalidOperationException("dm2_stub.py did not start");
                    }
                    Thread.Sleep(20);
                }
                UsePort(PortPath);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Folder of this stand-in (state file and port link).</summary>
        public string Dir { get; }

        /// <summary>Path of the serial port (a link to the pty).</summary>
        public string PortPath { get; }

        /// <summary>Path of the state file.</summary>
        public string StatePath { get; }

        /// <summary>
        /// Replaces the state; the stand-in reads it on the next HL, that is on the program's
        /// next connect. Settings written so far are kept.
        /// </summary>
        public void SetState(object state)
        {
            // A new file (new inode) is moved in place, so the stand-in sees the change even
            // within the file system's timestamp granularity.
            string tmp = StatePath + ".tmp";
            File.WriteAllText(tmp, ToJson(state));
            File.Delete(StatePath);
            File.Move(tmp, StatePath);
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UsePort(string path)
        {
            Sys.AppSettingsOption.PortName = path;
        }

        private static string ToJson(object state)
        {
            if (state == null)
            {
                return "{}";
            }
            return state as string ?? new JavaScriptSerializer().Serialize(state);
        }
    }

    /// <summary>
    /// Paths for the tests: the repository's files, and a temporary AppData folder.
    /// </summary>
    public static class TestPaths
    {
        /// <summary>
        /// Makes sure the program's AppData folder (SettingPath.AppDataPath, which follows
        /// XDG_CONFIG_HOME on Mono) is a temporary folder, not the user's. Call it before anything
        /// reads SettingPath; the test command in README.md sets XDG_CONFIG_HOME as well.
        /// </summary>
        public static void EnsureAppData()
        {
            string xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            if (string.IsNullOrEmpty(xdg) || !xdg.StartsWith(Path.GetTempPath().TrimEnd('/')))
            {
                string dir = Path.Combine(Path.GetTempPath(), "dm2s-tests-" + Guid.NewGuid().ToString("N"), "config");
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            }
        }

        /// <summary>A file of the repository, found upwards from the test assembly.</summary>
        public static string Find(string relative)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            for (; dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, relative);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException(relative);
        }

        /// <summary>A new temporary file name with the given extension.</summary>
        public static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "dm2s-" + Guid.NewGuid().ToString("N") + ext);
        }
    }
}
