using System;

// The example host: `dotnet run --project example`, then one command a line on standard input.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line)) break;
        }
    }
}
