/*
 * Silently installs software from an Export folder under the current working directory. Main
 * checks for two MSI packages beside a bundled msiexec, then for setup.exe with setup.iss, and
 * runs each one it finds through ExecuteShellCommand. That method blocks until the child process
 * exits, so the installs run one after another. Afterwards, if no command-line arguments were
 * given, Main offers a restart.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;


namespace setupSCM_Remind
{
    class Program
    {
        /// <summary>
        /// This is resolved from the working directory rather than the executable's folder, so
        /// launching from elsewhere finds no packages and installs nothing.
        /// </summary>
        private static string str_sourcePath = Directory.GetCurrentDirectory() + "\\Export";

        static void Main(string[] args)
        {
            #region 64位安装

            // The x64 and x86 packages each run if their files exist; the files present decide
            // this, not the machine's architecture.
            if (File.Exists(str_sourcePath + "\\Data1\\msiexec.exe") && File.Exists(str_sourcePath + "\\Data1\\SCMx64Setup.msi"))
            {
                ExecuteShellCommand(str_sourcePath + "\\Data1\\msiexec.exe", "/i \"" + str_sourcePath + "\\Data1\\SCMx64Setup.msi\" /norestart /qn");
            }

            #endregion
            #region 32位安装

            if (File.Exists(str_sourcePath + "\\Data1\\msiexec.exe") && File.Exists(str_sourcePath + "\\Data1\\SCMx86Setup.msi"))
            {
                ExecuteShellCommand(str_sourcePath + "\\Data1\\msiexec.exe", "/i \"" + str_sourcePath + "\\Data1\\SCMx86Setup.msi\" /norestart /qn");

            }

            #endregion


            #region setup安装

            if (File.Exists(str_sourcePath + "\\Data2\\setup.exe") && File.Exists(str_sourcePath + "\\Data2\\setup.iss"))
            {
                ExecuteShellCommand(str_sourcePath + "\\Data2\\setup.exe", "/s");

            }

            #endregion


            #region 重启设置

            // Passing any argument at all skips the restart prompt.
            if (args.Length <= 0)
            {
                if (MessageBox.Show("You must restart your system for configuration." + Environment.NewLine + "Click Yes to restart now or No if you plan to manually restart later.", "SCM installation", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start("ShutDown", "-r -t 0");
                }
            }

            #endregion


        }


        /// <summary>
        /// 指定执行文件路径执行命令，并获取执行命令后的退出代码。
        /// </summary>
        private static string ExecuteShellCommand(string _FileToExecute, string _CommandLine)
        {
            // 对单独执行的命令通过ProcessStartInfo指定执行命令所需的各项参数
            ProcessStartInfo _ProcessStartInfo = new ProcessStartInfo(_FileToExecute, _CommandLine);
            _ProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            // 启动该进程资源的进程（该进程组件）并将该进程资源与新的进程组件关联
            Process _Process = System.Diagnostics.Process.Start(_ProcessStartInfo);



            // Waiting here keeps the installers sequential. Main discards the returned exit code.
            _Process.WaitForExit();
            // 获取该命令执行完后的退出代码
            return Convert.ToString(_Process.ExitCode);

        }

    }
}
