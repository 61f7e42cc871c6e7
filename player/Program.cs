using System;

static class Program
{
    static int Main(string[] args)
    {
        Console.WriteLine("player");
        return 0;
    }
}
