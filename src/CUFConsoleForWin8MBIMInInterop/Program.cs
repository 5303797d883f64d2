/*
 * Runs a console tool that takes exactly one command word, sets up the mobile broadband API
 * singleton, and either waits for version information or sends a numeric command through
 * EnumerateMBIMCom. For "version", Main only polls the static getVersion flag; nothing in this
 * file sets it.
 */
using System;
using System.Threading;
using System.Diagnostics;

using MobileBroadbandComApi;


/// <summary>
/// The members after the first take the next values, so get_cuf_version is 2 and
/// get_version_with_imei is 3.
/// </summary>
enum tortavia_ex_cid_command
{
    switch_to_download = 0x0001,
    get_cuf_version,
    get_version_with_imei,
};


struct tortavia_ex_msg_hdr_s_type
{
    uint type;
    uint id;
};


struct tortavia_ex_msg_buf_s_type
{
    tortavia_ex_msg_hdr_s_type msg_hdr;
    uint msg_len;//Length of data
    byte[] msg_data;
};

namespace CUFConsoleForWin8MBIMInInterop
{
    class Program
    {
        /// <summary>
        /// Main only reads this flag; once it is true, Main prints
        /// MBApiImplementation.version_info.
        /// </summary>
        public static bool getVersion = false;

        static void Main(string[] args)
        {

            // Routes Debug output to the console, and AutoFlush writes it out at once.
            Debug.Listeners.Add(new TextWriterTraceListener(Console.Out));
            Debug.AutoFlush = true;

            string[] commands = { "version", "switch2download", "switch2debug", "allversion", "switch2rndis" };
            // A single argument that is not in commands is rejected here, so later branches see
            // only known commands.
            if (args.Length == 1 && Array.IndexOf(commands, args[0]) < 0)
            {
                Console.WriteLine("Failed. The command [{0}] is not acceptable. The program could only input:version, allversion, switch2download, switch2debug or switch2rndis.",args[0]);
            }
            else if (args.Length == 1)
            {
                MBApiImplementation instance = MBApiImplementation.GetInstance();
                instance.InitializeManagers();

                if (args[0] == "version")
                {
                    // Checks up to 20 times, 100 ms apart, so about 2 seconds; if the flag never
                    // becomes true, the program ends without printing.
                    for (int i = 0; i < 20; i++){
                        Thread.Sleep(100);
                        if (getVersion)
                        {
                            Console.WriteLine(MBApiImplementation.version_info);
                            return;
                        }
                    }

                }
                else if(args[0] == "switch2download")
                {
                    instance.EnumerateMBIMCom((int)tortavia_ex_cid_command.switch_to_download);

                }
                else if (args[0] == "switch2debug")
                {
                    instance.EnumerateMBIMCom(3);
                }
                else if (args[0] == "allversion")
                {
                    instance.EnumerateMBIMCom(4);
                }
                else if (args[0] == "switch2rndis")
                {
                    instance.EnumerateMBIMCom(5);
                }
            }
            else
            {
                Console.WriteLine("Failed. The input style should be: exePath operate[version, allversion, switch2download, switch2debug or switch2rndis]");
                return;
            }
        }
    }
}
