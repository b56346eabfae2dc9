using System;

/// <summary>
/// Starts the game at its first scene and reads one command a line from standard input; the end
/// of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line))
            {
                return;
            }
        }
        host.Execute("quit");
    }
}
