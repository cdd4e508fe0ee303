using System;

// The start: registers the scenes, loads "Boot" and plays the commands read from stdin, one a line.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player player = new Player();
        Print(player.Start());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            Print(player.Execute(line));
        }
    }

    static void Print(System.Collections.Generic.IList<string> lines)
    {
        foreach (string line in lines)
        {
            Console.WriteLine(line);
        }
    }
}
