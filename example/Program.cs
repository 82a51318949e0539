/*
 * Loads "menuNew" through a Host, then passes each console line to it and prints any non-empty
 * reply, until Host sets Quit or input ends.
 */
using System;

public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        host.Run("load menuNew");
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            string output = host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }
}
