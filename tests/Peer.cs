using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxsaNor.Tests
{
    /// <summary>Programs on the other end of a serial line: the recorder stand-in, or a scripted one.</summary>
    static class Peer
    {
        static string Root()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>Starts python3 with the arguments and waits for its first line: the line is linked then.</summary>
        public static Process Start(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("python3", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = Root();
            Process process = Process.Start(info);
            process.StandardOutput.ReadLine();
            return process;
        }

        /// <summary>A scripted device at the link (tests/peer.py): it answers the first request with the hex bytes given.</summary>
        public static Process Scripted(string link, string replyHex)
        {
            return Start("tests/peer.py " + link + " \"" + replyHex + "\"");
        }

        /// <summary>Waits for a message box, from any thread of the program's, closes it and returns its text.</summary>
        public static string AnswerMessageBox()
        {
            Form box = null;
            Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null), "no message box");
            string text = Ui.MessageBoxText(box);
            box.Invoke(new Action(box.Close));
            Ui.WaitFor(() => !Application.OpenForms.Cast<Form>().Contains(box));
            return text;
        }
    }

    /// <summary>The recorder stand-in (stubs/recorder.py) on /dev/ttyUSB9 for one class of tests.</summary>
    public class RecorderStub : IDisposable
    {
        public const string Port = "/dev/ttyUSB9";
        readonly Process process = Peer.Start("stubs/recorder.py " + Port);

        public void Dispose()
        {
            process.Kill();
        }
    }
}
