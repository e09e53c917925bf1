namespace Cyvovo.Beldalio.Service.Client
{
    using System;
    using Microsoft.Win32;
    using System.IO;
    using System.Diagnostics;
    /// <summary>
    /// RegistryHelper,a helper class is designed to restore the DCMConnect Port to default.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// Restores the DCMConnect port to default.
        /// The registry default values:
        /// HKEY_CURRENT_USER\Software\Brimeto\Beldalio\DCMConnect
        /// "DCMConnect19"=dword:1
        /// "DCMPort"=dword:49152
        /// </summary>
        public static bool DefaultRegistrySettings()
        {
            // 1.Delete the NDAPI-defaults.REG if exists
            try
            {
                // A stale file is removed first, because File.Copy below will not overwrite an
                // existing target.
                File.Delete("NDAPI-defaults.REG");

            }
            catch (Exception)
            {
                //Failed to delete file
            }
            //2.Create new registry default file
            try
            {
                // Relative paths resolve against the process's current directory, so the files
                // land wherever that happens to be.
                using (StreamWriter sw = new StreamWriter("NDAPI-defaults.txt"))
                {
                    sw.WriteLine("Windows Registry Editor Version 5.00");
                    sw.WriteLine(@"[HKEY_CURRENT_USER\Software\Brimeto\Beldalio\DCMConnect]");
                    sw.WriteLine("\"DCMConnect19\"=dword:00000001");
                    // 0xc000 is 49152, the default port listed in the summary above.
                    sw.WriteLine("\"DCMPort\"=dword:0000c000");
                }
                File.Copy("NDAPI-defaults.txt", "NDAPI-defaults.REG");
            }
            catch (Exception)
            {
                //Failed to write new file
            }

            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = "reg.exe";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.Arguments = "import NDAPI-defaults.REG";
                proc.Start();
                // Blocks until reg.exe finishes, so the file is not deleted while the import is
                // still reading it.
                proc.WaitForExit();
            }
            catch (Exception)
            {
                //Failed to run reg.exe
            }
            finally
            {
                proc.Dispose();
            }

            //Delete the NDAPI-defaults.REG file as it is no longer needed
            try
            {
                File.Delete("NDAPI-defaults.REG");

            }
            catch (Exception)
            {
                //Failed to delete file
            }
            // Always returns true, whatever the outcome of the steps above.
            return true;
        }
    }
}
