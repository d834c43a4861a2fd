/*
 * Stand-in for the Rhino program's own part (see README.md, "Stand-ins"): it makes the active
 * document from a small JSON model, loads a plug-in assembly the way Rhino does (the PlugIn
 * subclass and each command created once, then OnLoad), runs command lines, and prints the
 * document. Program.cs wires these steps; the tests call them directly.
 *
 * Model JSON: {"objects":[{"kind":"brep"|"extrusion","box":[x0,y0,z0,x1,y1,z1],
 * "layer":"parent::child","user":{"FloorInf":"1@4.5,@3.3"},"selected":true,"locked":false}]}.
 * Every field but kind and box may be left out; layers are made as needed; // comments are allowed.
 */
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;

namespace RhinoHost
{
    public static class Host
    {
        /// <summary>Makes a new document, the active one, holding the objects of the model (none for null).</summary>
        public static RhinoDoc CreateDocument(string modelJson)
        {
            RhinoDoc doc = RhinoDoc.CreateHeadless(null);
            RhinoDoc.ActiveDoc = doc;
            if (modelJson == null) return doc;

            using JsonDocument model = JsonDocument.Parse(modelJson, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            if (model.RootElement.TryGetProperty("objects", out JsonElement objects))
            {
                foreach (JsonElement item in objects.EnumerateArray()) AddObject(doc, item);
            }
            return doc;
        }

        private static void AddObject(RhinoDoc doc, JsonElement item)
        {
            double[] b = item.GetProperty("box").EnumerateArray().Select(e => e.GetDouble()).ToArray();
            if (b.Length != 6) throw new InvalidDataException("box needs 6 numbers: x0,y0,z0,x1,y1,z1");
            var box = new BoundingBox(b[0], b[1], b[2], b[3], b[4], b[5]);
            string kind = item.GetProperty("kind").GetString();
            GeometryBase geometry = kind switch
            {
                "brep" => Brep.CreateFromBox(box),
                "extrusion" => new Extrusion(box),
                _ => throw new InvalidDataException($"unknown object kind '{kind}'"),
            };

            var attributes = new ObjectAttributes();
            if (item.TryGetProperty("layer", out JsonElement layer)) attributes.LayerIndex = FindOrAddLayer(doc, layer.GetString());
            if (item.TryGetProperty("user", out JsonElement user))
            {
                foreach (JsonProperty entry in user.EnumerateObject()) attributes.SetUserString(entry.Name, entry.Value.GetString());
            }

            Guid id = doc.Objects.Add(geometry, attributes);
            if (id == Guid.Empty) throw new InvalidDataException($"box {box} is not a solid");
            if (Flag(item, "selected")) doc.Objects.Select(id);
            if (Flag(item, "locked")) doc.Objects.Lock(id, true);
        }

        private static bool Flag(JsonElement item, string name) => item.TryGetProperty(name, out JsonElement value) && value.GetBoolean();

        /// <summary>Finds the layer "a::b::c", adding the missing layers of the path.</summary>
        private static int FindOrAddLayer(RhinoDoc doc, string fullPath)
        {
            int index = -1;
            string path = null;
            foreach (string name in fullPath.Split("::"))
            {
                Guid parentId = index < 0 ? Guid.Empty : doc.Layers[index].Id;
                path = path == null ? name : path + "::" + name;
                index = doc.Layers.FindByFullPath(path, -1);
                if (index < 0) index = doc.Layers.Add(new Layer { Name = name, ParentLayerId = parentId });
                if (index < 0) throw new InvalidDataException($"bad layer path '{fullPath}'");
            }
            return index;
        }

        /// <summary>
        /// Loads the plug-in assembly (once per process), creates its PlugIn subclass and each of
        /// its commands, calls OnLoad and prints the commands, OnLoad's result and the panels
        /// registered. Types that cannot load here (those built on WPF) are skipped. Calling it
        /// again creates them all again; the new commands replace the old ones by name.
        /// </summary>
        public static LoadReturnCode LoadPlugIn(string dllPath)
        {
            string fullPath = Path.GetFullPath(dllPath);
            AssemblyName assemblyName = AssemblyName.GetAssemblyName(fullPath);
            string name = assemblyName.Name;
            Assembly assembly;
            try
            {
                // The copy the process already has or can bind by name (a test that references the
                // plug-in), so the plug-in's types exist only once.
                assembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                assembly = Assembly.LoadFrom(fullPath);
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }

            Type plugInType = types.FirstOrDefault(t => !t.IsAbstract && t.IsSubclassOf(typeof(PlugIn)));
            if (plugInType == null)
            {
                Console.WriteLine($"{name}: no PlugIn class");
                return LoadReturnCode.ErrorNoDialog;
            }
            var plugIn = (PlugIn)Activator.CreateInstance(plugInType);

            var commands = new List<string>();
            foreach (Type type in types.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(Command))))
            {
                try
                {
                    commands.Add(((Command)Activator.CreateInstance(type)).EnglishName);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine($"command {type.Name} not created: {e.InnerException?.Message}");
                }
            }
            Console.WriteLine("Commands: " + string.Join(", ", commands));

            string errorMessage = "";
            LoadReturnCode code;
            try
            {
                code = plugIn.Load(ref errorMessage);
            }
            catch (Exception e)
            {
                Console.WriteLine($"OnLoad failed: {e.GetType().Name}: {e.Message}");
                return LoadReturnCode.ErrorNoDialog;
            }
            Console.WriteLine($"OnLoad: {code}" + (string.IsNullOrEmpty(errorMessage) ? "" : ": " + errorMessage));
            foreach ((Type panelType, string caption) in Panels.Registered)
            {
                Console.WriteLine($"Panel: {caption} ({panelType.FullName})");
            }
            return code;
        }

        /// <summary>
        /// Runs each non-blank line of the input as a command script. Standard input is the input
        /// meanwhile, so a command that asks for a number reads the next line. Prints "> line",
        /// then the command's output, then "name -> Result"; an exception is printed instead of
        /// the result.
        /// </summary>
        public static void RunLines(TextReader input)
        {
            TextReader previous = Console.In;
            Console.SetIn(input);
            try
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    Console.WriteLine("> " + line);
                    try
                    {
                        Result result = RhinoApp.RunCommandLine(line);
                        Console.WriteLine($"{line.Trim()} -> {result}");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"{line.Trim()} -> exception {e.GetType().Name}: {e.Message.Trim()}");
                    }
                }
            }
            finally
            {
                Console.SetIn(previous);
            }
        }

        /// <summary>
        /// Prints the document, numbers in invariant culture, colours as A,R,G,B:
        /// <code>
        /// units: Meters
        /// tolerance: 0.001
        /// string: groundref = 0.2                      (one line per document string)
        /// layers: 2
        ///   layer 0: Default color=255,0,0,0
        ///   layer 1: ixvirenbem::room color=255,128,128,128
        /// objects: 2                                   (objects not deleted, in the order added)
        ///   object 0: brep layer=ixvirenbem::room colorsource=ColorFromLayer color=255,0,0,0 hidden=False locked=False groups=- box=0,0,0 - 10,10,4
        ///     FloorInf = 1@4,@3                        (one line per user string, sorted by key)
        ///   object 1: text layer=Default colorsource=ColorFromLayer color=255,0,0,0 hidden=False locked=False groups=0:tgkAttributeTextGroup text="1@4,@3" at=5,5,5 height=0.866
        /// </code>
        /// The kind is brep, extrusion or text; groups lists index:name pairs separated by commas.
        /// </summary>
        public static void PrintDocument(RhinoDoc doc, TextWriter output)
        {
            output.WriteLine($"units: {doc.ModelUnitSystem}");
            output.WriteLine($"tolerance: {Number(doc.ModelAbsoluteTolerance)}");
            foreach (var entry in doc.Strings.Entries) output.WriteLine($"string: {entry.Key} = {entry.Value}");

            output.WriteLine($"layers: {doc.Layers.Count}");
            foreach (Layer layer in doc.Layers)
            {
                output.WriteLine($"  layer {layer.Index}: {layer.FullPath} color={Argb(layer.Color)}");
            }

            RhinoObject[] objects = doc.Objects.AllObjects();
            output.WriteLine($"objects: {objects.Length}");
            for (int i = 0; i < objects.Length; i++)
            {
                RhinoObject obj = objects[i];
                ObjectAttributes a = obj.Attributes;
                int[] groups = a.GetGroupList() ?? Array.Empty<int>();
                string layer = a.LayerIndex >= 0 && a.LayerIndex < doc.Layers.Count ? doc.Layers[a.LayerIndex].FullPath : $"#{a.LayerIndex}";
                string shape = obj.Geometry is TextEntity text
                    ? $"text=\"{text.PlainText}\" at={text.Plane.Origin} height={Number(text.TextHeight)}"
                    : $"box={obj.Geometry.GetBoundingBox(true)}";
                output.WriteLine($"  object {i}: {Kind(obj.Geometry)} layer={layer} colorsource={a.ColorSource} color={Argb(a.ObjectColor)}"
                    + $" hidden={obj.IsHidden} locked={obj.IsLocked} groups={(groups.Length == 0 ? "-" : string.Join(",", groups.Select(g => $"{g}:{doc.Groups.GetName(g)}")))}"
                    + $" {shape}");
                foreach (var entry in a.UserStrings) output.WriteLine($"    {entry.Key} = {entry.Value}");
            }
        }

        private static string Kind(GeometryBase geometry) => geometry switch
        {
            Brep => "brep",
            Extrusion => "extrusion",
            TextEntity => "text",
            _ => geometry.ObjectType.ToString(),
        };

        private static string Argb(System.Drawing.Color c) => $"{c.A},{c.R},{c.G},{c.B}";

        private static string Number(double value) => value.ToString(CultureInfo.InvariantCulture);
    }
}
