namespace RhinoWindows { }
