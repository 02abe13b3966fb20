/*
 * Starts the Python script stubs/iris/iris_service.py once for the iris collection, waits for its
 * port, and loads the IRIS config into GlobalVariables. The script is killed when the collection
 * ends. The static helpers drive the interface-choice dialog from a timer, because the call that
 * shows the dialog does not return until the dialog is closed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MedicalInsurance.Common;
using Xunit;

namespace IxlaVik.Tests
{
    /// <summary>
    /// 启动替身IRIS服务(stubs/iris)，测试结束后停止
    /// </summary>
    public class IrisFixture : IDisposable
    {
        private readonly Process process;

        public IrisFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until it finds the folder that contains stubs.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            process = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs", "iris", "iris_service.py")) { UseShellExecute = false });
            // Polls at most 100 times, 100 ms apart (about 10 s), and loads the config whether or
            // not the port ever opened.
            for (int i = 0; i < 100 && !listening(); i++)
            {
                Thread.Sleep(100);
            }
            GlobalVariables.getInsuIrisConfig();
        }

        private static bool listening()
        {
            try
            {
                using (new TcpClient("127.0.0.1", 52773))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Null until the first Init; afterwards every call returns this same string without
        /// opening the dialog again.
        /// </summary>
        private static string initAnswer;

        /// <summary>
        /// InsuBusiness.Init("2")，在界面上选第二个接口(ID 12)并确定；只做一次
        /// </summary>
        public static string Init()
        {
            if (initAnswer == null)
            {
                initAnswer = WithDialog(() => new InsuBusiness().Init("2"), form =>
                {
                    DataGridView grid = (DataGridView)form.Controls["dgvInterface"];
                    // Rows[1] is the second row. With FullRowSelect and MultiSelect off, setting
                    // CurrentCell selects that single row before OK is clicked.
                    grid.CurrentCell = grid.Rows[1].Cells[0];
                    ((Button)form.Controls["btnOK"]).PerformClick();
                });
            }
            return initAnswer;
        }

        /// <summary>
        /// 由WinForms Timer在接口选择界面打开后操作它
        /// </summary>
        public static T WithDialog<T>(Func<T> show, Action<FInterfaceChoose> act)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // A WinForms timer ticks through this thread's message loop while show() is still
                // running, so act runs on the dialog's own thread. Stopping the timer first makes
                // act run only once.
                timer.Tick += (sender, e) =>
                {
                    FInterfaceChoose form = Application.OpenForms.OfType<FInterfaceChoose>().FirstOrDefault();
                    if (form != null && form.Visible)
                    {
                        timer.Stop();
                        act(form);
                    }
                };
                timer.Start();
                return show();
            }
        }
    }

    /// <summary>
    /// Ties the name iris to IrisFixture, so every class in the collection shares one fixture and
    /// none of those classes run in parallel with each other.
    /// </summary>
    [CollectionDefinition("iris")]
    public class IrisCollection : ICollectionFixture<IrisFixture>
    {
    }
}
