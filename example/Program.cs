/*
 * Converts the first command-line argument from grads to radians and prints it in radians and
 * degrees. It then registers a greet function with the host and prints what Invoke returns for it.
 */
using System;
using ZwSoft.ZwApp;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

class Program
{
    static void Main(string[] args)
    {
        double v = AngleConverter.AngToF(args[0], 2);
        Console.WriteLine("{0} = {1} rad = {2} degrees", args[0], v, AngleConverter.AngleToS(v, 0, 2));
        NativeMethods.Functions["greet"] = a => new[] { "hello, " + a[0] };
        Console.WriteLine(EditorCommands.Invoke(new ResultBuffer("greet", "plug-in")).AsArray()[0]);
    }
}
