// The host's part: builds the scene Unity would load, then plays it with the commands read from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.RealTime = true;
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Like Unity's console, a command that throws is logged and the game plays on.
            try { if (!Host.Execute(line)) break; }
            catch (Exception e) { Console.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message); }
        }
    }
}
