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
            try
            {
                if (!host.Execute(line))
                {
                    return;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        host.Execute("quit");
    }
}
