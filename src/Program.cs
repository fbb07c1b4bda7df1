/*
 * Hosts the OWIN app on port 1000 for any host name. Each empty console line keeps it running
 * after a five-second pause, and any other input disposes the host.
 */
using System;
using System.Threading;
using Microsoft.Owin.Hosting;
using RpiMono.Owin;

namespace RpiMono
{
    class Program
    {
        static void Main(string[] args)
        {
            string listenAt = "http://*:1000";
            using (WebApp.Start<Startup>(listenAt))
            {
                Console.WriteLine("Owin for Rpi...");
                while (string.IsNullOrEmpty(Console.ReadLine()))
                {
                    Thread.Sleep(5000);
                }                
            }
        }
    }
}
