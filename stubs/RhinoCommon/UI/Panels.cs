/*
 * Stand-in for RhinoCommon's Rhino.UI: the ViewModel base of panel view models, the dockable
 * panel registry (Panels, ShowPanelEventArgs) and RhinoEtoApp. There is no main window and no
 * panel is ever shown here, so MainWindow is null and Panels.Show never fires; the host lists the
 * registered panels instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Rhino.PlugIns;

namespace Rhino.UI
{
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <returns>false, raising nothing, when the value equals the field.</returns>
        protected bool SetProperty<T>(T value, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public static class Panels
    {
        internal static readonly List<(Type PanelType, string Caption)> Registered = new List<(Type, string)>();

#pragma warning disable CS0067 // never raised: see the top comment
        public static event EventHandler<ShowPanelEventArgs> Show;
#pragma warning restore CS0067

        /// <summary>Registering a panel class again replaces its earlier registration.</summary>
        public static void RegisterPanel(PlugIn plugin, Type panelType, string caption, object icon)
        {
            Registered.RemoveAll(p => p.PanelType == panelType);
            Registered.Add((panelType, caption));
        }
    }

    public class ShowPanelEventArgs : EventArgs
    {
        public uint DocumentSerialNumber { get; }
    }

    public static class RhinoEtoApp
    {
        public static Eto.Forms.Window MainWindow => null;
    }
}
