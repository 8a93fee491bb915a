/*
 * Builds the scene and runs commands read from standard input.
 */
using System;

public static class Program
{
    public static void Main()
    {
        InsatiaScene.Build().Run(Console.In, Console.Out);
    }
}
