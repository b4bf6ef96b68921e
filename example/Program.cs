// The start: builds the scene and runs it, one input command a line from standard input (README).
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (Host host = new Host(args))
            {
                Console.WriteLine("Ready: service at " + host.Url);
                string line;
                while (!Application.quitRequested && (line = Console.ReadLine()) != null)
                {
                    string shown = host.Run(line);
                    if (shown != "")
                    {
                        Console.WriteLine(shown);
                    }
                }
            }
            return 0;
        }
    }
}
