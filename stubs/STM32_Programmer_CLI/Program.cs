// Stand-in for STM32_Programmer_CLI, the programmer that the firmware updaters run, written from
// their calls: one simulated board in DFU mode on port USB1, and a board's serial bootloader on
// any port COM<n>. It lists the USB1 board alone (-l usb), flashes an Intel HEX file onto a board
// once every record of the file checks out (-c port=USB1 -d <file> -v), and sets a board's boot
// address or starts it (-ob, --start). Exit code 0 on success, 1 otherwise.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace STM32_Programmer_CLI
{
    public static class Program
    {
        private const string Port = "USB1";

        public static int Main(string[] args)
        {
            if (args.SequenceEqual(new[] {"-l", "usb"}))
            {
                ListDevices();
                return 0;
            }

            var port = args.FirstOrDefault(arg => arg.StartsWith("port="))?.Substring(5).Trim('"');
            if (port != Port && !Regex.IsMatch(port ?? "", @"^COM\d+$"))
            {
                Console.WriteLine("Error: no device on the given port");
                return 1;
            }

            var download = Array.IndexOf(args, "-d");
            if (download >= 0)
            {
                return download + 1 < args.Length && Flash(args[download + 1]) ? 0 : 1;
            }

            return args.Contains("-ob") || args.Contains("--start") ? 0 : 1;
        }

        /// <summary>Six header lines, the count as the tenth word of the next, then 8 lines a device.</summary>
        private static void ListDevices()
        {
            Console.WriteLine("Programmer stand-in");
            for (var i = 0; i < 5; i++)
            {
                Console.WriteLine();
            }

            Console.WriteLine("Total number of available STM32 device in DFU mode: 1");
            Console.WriteLine();
            Console.WriteLine("  Device Index : " + Port);
            Console.WriteLine("  Bus          : 1");
            Console.WriteLine("  Address      : 1");
            Console.WriteLine("  Product ID   : DFU in FS Mode");
            Console.WriteLine("  Serial number: 0");
            Console.WriteLine("  Firmware     : 0");
            Console.WriteLine("  Device ID    : 0");
        }

        /// <summary>
        /// Every line a record: ':', then hex bytes of which the first is the data length and all
        /// add up to 0; the last record is the end-of-file record (type 01).
        /// </summary>
        private static bool Flash(string path)
        {
            try
            {
                var records = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
                foreach (var record in records)
                {
                    var bytes = Enumerable.Range(0, (record.Length - 1) / 2)
                        .Select(i => byte.Parse(record.Substring(1 + 2 * i, 2), NumberStyles.HexNumber)).ToArray();
                    if (record[0] != ':' || record.Length % 2 == 0 || bytes.Length != bytes[0] + 5 || bytes.Sum(b => b) % 256 != 0)
                    {
                        Console.WriteLine("Error: bad record " + record);
                        return false;
                    }
                }

                var isComplete = records.Count > 0 && records.Last().Substring(7, 2) == "01";
                Console.WriteLine(isComplete ? "File download complete" : "Error: no end-of-file record");
                return isComplete;
            }
            catch (Exception exception) when (exception is IOException || exception is FormatException || exception is IndexOutOfRangeException)
            {
                Console.WriteLine("Error: " + exception.Message);
                return false;
            }
        }
    }
}
