// Starts the game as the Unity player would and plays the user's actions, one a line, from standard input.
using System;

public static class Program
{
    public static int Main()
    {
        Host.Start();
        bool any = false;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "") continue;
            any = true;
            Console.Write("> " + line.Trim() + "\n" + Host.Do(line));
        }
        if (!any)
        {
            Host.RunUntilFirstPage();
            Console.Write(Host.Screen());
        }
        return 0;
    }
}
