// Starts the game as the Unity player would and passes on typed input, one command a line.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Host.Execute(line);
        }
    }
}
