/*
 * The start: `dotnet run --project example [--seed N]`, then one command a line on standard input
 * (wait SECONDS, click BUTTON, key KEY, slide SLIDER VALUE, drag ROW,COL ROW,COL ..., show, quit).
 */
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 0;
        int at = Array.IndexOf(args, "--seed");
        if (at >= 0 && (at + 1 >= args.Length || !int.TryParse(args[at + 1], out seed)))
        {
            Console.Error.WriteLine("usage: example [--seed N]");
            return 2;
        }
        if (at >= 0) UnityEngine.Random.InitState(seed);

        Shell shell = new Shell();
        Console.Write(Shell.Screen());
        string line;
        while (!Host.m_Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(shell.Run(line));
        }
        if (!Host.m_Quit) Application.Quit();
        return 0;
    }
}
