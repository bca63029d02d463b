// Starts the game in the map scene and plays host commands, one a line, from the file named as the
// first argument or from standard input.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start("data");
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Host.Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }
}
