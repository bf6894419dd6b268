using System;

/// <summary>
/// The start: builds the scene and plays the commands read from standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var player = new Player { echo = Console.Out };
        string line;
        while (!player.quit && (line = Console.ReadLine()) != null)
        {
            string result = player.Run(line);
            if (result != null) Console.WriteLine(result);
        }
    }
}
