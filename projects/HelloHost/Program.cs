/*
 * Publishes Hello as a .NET Remoting object on a TCP channel, with the port and object URI taken
 * from appSettings. It prints the address, then blocks the main thread forever so the process
 * keeps serving calls.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace Obdeza.Remoting
{
    //服务端：在配置的TCP端口上发布Hello，运行到被停止为止
    class Program
    {
        static void Main()
        {
            //Hello把DateTime文本写进SQL，按网站的zh-CN格式
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("zh-CN");
            ChannelServices.RegisterChannel(new TcpChannel(int.Parse(ConfigurationManager.AppSettings["Port"])), false);
            // In Singleton mode, one Hello instance serves every client, so any state it holds is
            // shared across callers.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Hello), ConfigurationManager.AppSettings["ObjectUri"], WellKnownObjectMode.Singleton);
            Console.WriteLine("Hello: tcp://localhost:" + ConfigurationManager.AppSettings["Port"] + "/" + ConfigurationManager.AppSettings["ObjectUri"]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
