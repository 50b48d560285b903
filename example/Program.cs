// The host's part: builds the scene Unity would load, then plays it with the commands read from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.RealTime = true;
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
    }
}
