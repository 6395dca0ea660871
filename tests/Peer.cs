using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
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

        /// <summary>
        /// Waits for the message box that the read thread shows, closes it and returns its text.
        /// This thread keeps still meanwhile (the read thread must need nothing of it): Mono's
        /// libgdiplus may crash when two threads draw at once.
        /// </summary>
        public static string AnswerMessageBox()
        {
            string text = null;
            Ui.Answer("MessageBoxForm", box =>
            {
                string shown = Ui.MessageBoxText(box);
                box.Close();
                text = shown;
            });
            DateTime end = DateTime.Now.AddSeconds(5);
            while (text == null && DateTime.Now < end)
                Thread.Sleep(10);
            Thread.Sleep(200);
            Assert.True(text != null, "no message box");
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
