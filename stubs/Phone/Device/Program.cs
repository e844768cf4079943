// The stand-in device's program: runs the QuickTransferV2 app on the phone stand-in, commands on standard input.
using System;
using System.Windows;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return PhoneDevice.Run(typeof(QuickTransferV2.App).Assembly, Console.In, Console.Out);
        }
    }
}
