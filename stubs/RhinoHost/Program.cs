/*
 * Stand-in for the Rhino program (see Host.cs): dotnet run --project stubs/RhinoHost --
 * <path to the plug-in dll> [model.json]. Command lines come from standard input; the document
 * is printed when the input ends.
 */
using Rhino;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: RhinoHost <plug-in dll> [model.json]");
    return 2;
}
RhinoHost.Host.CreateDocument(args.Length > 1 ? File.ReadAllText(args[1]) : null);
RhinoHost.Host.LoadPlugIn(args[0]);
RhinoHost.Host.RunLines(Console.In);
RhinoHost.Host.PrintDocument(RhinoDoc.ActiveDoc, Console.Out);
return 0;
