/*
 * Hosts a GeneralSetting built from the document serial number as a WPF panel, and the Guid fixes
 * the class identity.
 */
using System;
using System.Runtime.InteropServices;
using Tgk.Core;
using DorroNex.Views;

namespace DorroNex.Commands
{
    [Guid("0874C691-A083-4C05-9E31-96C2C63F7C7E")]
    public class SampleCsWpfPanelHost : RhinoWindows.Controls.WpfElementHost
    {
        public SampleCsWpfPanelHost(uint docSn) : base(new GeneralSetting(docSn), null) { }
    }
}
