// The start: boots the stand-in phone in a data folder, opens the app's launcher activity and
// plays the phone for a person. It reads commands, one a line, and after each prints the screen
// and the phone's new outputs. It is the phone's part and no more: the app does the work.
//
//   dotnet run --project stubs/Device [-- --data FOLDER] [--fresh] [--launch ACTIVITY]
using System;
using System.IO;

namespace StandIn.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "phone-data");
            string launch = "MainActivity";
            bool fresh = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data" when i + 1 < args.Length:
                        data = args[++i];
                        break;
                    case "--launch" when i + 1 < args.Length:
                        launch = args[++i];
                        break;
                    case "--fresh":
                        fresh = true;
                        break;
                    default:
                        Console.Error.WriteLine("usage: Device [--data FOLDER] [--fresh] [--launch ACTIVITY]");
                        return 2;
                }
            }
            if (fresh && Directory.Exists(data))
                Directory.Delete(data, true);
            // The app's assembly, found by the phone through its ResourceDesignerAttribute.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AlvaVel.Resource).TypeHandle);
            Phone.Boot(data);
            var shell = new Shell(Console.Out);
            try
            {
                Console.WriteLine("phone booted in " + Phone.DataFolder);
                shell.Run("launch " + launch);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit")
                        break;
                    shell.Run(line);
                }
            }
            finally
            {
                Phone.Shutdown();
            }
            return 0;
        }
    }
}
