/*
 * Loads the ground reflectance stored as the "groundref" string of the active Rhino document into
 * a RadianceParameters object, and writes the value back on command.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Globalization;
using Rhino;
using DorroNex.Models;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_RadianceAnalyzeParameters : ObservableObject
    {
        [ObservableProperty]
        private RadianceParameters rp;
        
        
        
        public ViewModel_RadianceAnalyzeParameters()
        {

            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc is not null)
            {
                var grefstr = doc.Strings.GetValue("groundref");
                // A missing or non-numeric string falls back to 0.2, as does having no open
                // document; the backing field is set directly, so no change notice fires during
                // construction. The text is read in the invariant culture that WriteToRhino uses.
                if (double.TryParse(grefstr, NumberStyles.Float, CultureInfo.InvariantCulture, out var gref))
                {
                    rp = new RadianceParameters(gref);
                }
                else
                {
                    rp = new RadianceParameters(0.2);
                }
            }
            else
            {
                rp = new RadianceParameters(0.2);
            }
        }
        
        [RelayCommand]
        public void WriteToRhino()
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc is null) return;
            // The value is stored as invariant-culture text, so a document saved under one
            // culture reads back the same under another.
            doc.Strings.SetString("groundref", Rp.GroundReflectance.ToString(CultureInfo.InvariantCulture));
            RhinoApp.WriteLine($"设置地面粗糙度:{Rp.GroundReflectance}");
        }
    }
}
