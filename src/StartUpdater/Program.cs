/*
 * Replaces start.exe on flash storage with the update file named by the first argument, then
 * reboots the device through SetPowerState.exe. On any failure, including a missing argument, it
 * prints the error and relaunches whatever start.exe is present.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace StartUpdater
{
    class Program
    {
        private static readonly String START_PATH = "\\nand_flash\\start.exe";

        static void Main(string[] args)
        {
            try
            {
                if (args.Length > 0)
                {
                    Console.WriteLine("Start.exe updating...");

                    Thread.Sleep(3000);

                    // Opening and closing the update file checks that it is readable before the
                    // current start.exe is deleted; a missing file throws here and leaves the old
                    // copy in place.
                    File.OpenRead(args[0]).Close();

                    if (File.Exists(START_PATH))
                    {
                        File.Delete(START_PATH);
                    }

                    // If this copy fails after the delete, the catch block finds no start.exe and
                    // starts nothing.
                    File.Copy(args[0], START_PATH);

                    Process p = new Process();
                    p.StartInfo.FileName = "SetPowerState.exe";
                    p.StartInfo.WorkingDirectory = "\\windows";
                    p.StartInfo.Arguments = "reboot";
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                }
                else
                {
                    throw new Exception("You must specify the update file name!");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                // Runs start.exe only if it exists, which covers a missing argument and any
                // failure before the delete.
                if (File.Exists(START_PATH))
                {
                    Process p = new Process();
                    p.StartInfo.FileName = START_PATH;
                    p.StartInfo.WorkingDirectory = "\\NAND_Flash";
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                }
            }
        }
    }
}
