/*
 * Two tests check the built application from outside and its logging helper. The first reads the
 * app executable's path from this assembly's "AppExe" metadata and checks that bootlogo.png sits
 * beside it. It then parses the PE metadata to confirm that the entry point is App.Main, and
 * extracts the embedded g.resources to confirm that the splash image and compiled main window are
 * present. The second test captures Tools.Log output through a temporary trace listener and checks
 * its format.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Threading;
using Xunit;

namespace AdbHelpBootLoad.Tests
{
    public class BootLoadTests
    {
        [Fact]
        public void Start_ExeEntersAppMainAndHoldsSplashLogoAndMainWindow()
        {
            // Single throws if the "AppExe" entry is missing or appears more than once.
            string exe = typeof(BootLoadTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == "AppExe").Value;
            // MainWindow 从工作目录读取 bootlogo.png
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(exe), "bootlogo.png")));

            using (var pe = new PEReader(File.OpenRead(exe)))
            {
                MetadataReader md = pe.GetMetadataReader();
                // For this executable the entry-point field holds a method token, which is
                // converted into a handle here.
                var main = md.GetMethodDefinition(MetadataTokens.MethodDefinitionHandle(pe.PEHeaders.CorHeader.EntryPointTokenOrRelativeVirtualAddress));
                var app = md.GetTypeDefinition(main.GetDeclaringType());
                Assert.Equal("AdbHelpBootLoad.App.Main",
                    md.GetString(app.Namespace) + "." + md.GetString(app.Name) + "." + md.GetString(main.Name));

                ManifestResource res = md.ManifestResources.Select(md.GetManifestResource)
                    .Single(r => md.GetString(r.Name) == "AdbHelpBootLoad.g.resources");
                // The resource offset is relative to the CLI resources directory, and each
                // resource begins with a 4-byte length that the next line reads.
                BlobReader blob = pe.GetSectionData(pe.PEHeaders.CorHeader.ResourcesDirectory.RelativeVirtualAddress + (int)res.Offset).GetReader();
                byte[] data = blob.ReadBytes(blob.ReadInt32());

                using (var reader = new ResourceReader(new MemoryStream(data)))
                {
                    var keys = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                    // SplashScreen("bootlogo.png") 与 StartupUri "MainWindow.xaml"
                    Assert.Contains("bootlogo.png", keys);
                    // MainWindow.xaml is expected under its lowercase compiled name,
                    // mainwindow.baml.
                    Assert.Contains("mainwindow.baml", keys);
                }
            }
        }

        [Fact]
        public void Log_WritesTimeThreadIdAndTextToTrace()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            Trace.Listeners.Add(listener);
            try
            {
                Tools.Log("启动:runUI.cmd");
                listener.Flush();
            }
            finally
            {
                // Trace.Listeners is process-wide, so the listener is removed even if logging
                // throws.
                Trace.Listeners.Remove(listener);
            }

            // The pattern expects date, time, a colon, milliseconds, the current thread's id and
            // the text, ending with either line ending.
            string expected = @"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}:\d{3}: "
                + Thread.CurrentThread.ManagedThreadId + " 启动:runUI.cmd\r?\n$";
            Assert.Matches(expected, writer.ToString());
        }
    }
}
