// Stand-in host of the "Detect Service" (not part of this code base): publishes Detected.Detect
// on tcp://localhost:12321/Hi for the lanbedexCache pages. Start: mono build/DetectService/DetectService.exe
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace Detected
{
    public class DetectHost
    {
        public static void Main(string[] args)
        {
            ChannelServices.RegisterChannel(new TcpChannel(12321), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Detect), "Hi", WellKnownObjectMode.Singleton);
            Console.WriteLine("Detect Service stand-in on tcp://localhost:12321/Hi");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
