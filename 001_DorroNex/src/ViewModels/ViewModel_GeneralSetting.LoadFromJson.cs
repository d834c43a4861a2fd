/*
 * Copies saved general settings from a JSON file onto this view model's properties, one key at a
 * time. A key that is present overwrites its property and an absent key keeps the current value,
 * so a partial file updates only what it names. Values are converted through their text form, and
 * SaveToRhino runs once after every key has been handled. A conversion error stops the load,
 * keeps earlier assignments, and goes only to debug output.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using DorroNex.Models;

namespace DorroNex.ViewModels
{
    public partial class ViewModel_GeneralSetting : Rhino.UI.ViewModel
    {
        public void LoadFromJson(string jsonfile)
        {
            // A missing path returns with no property changed and SaveToRhino not called.
            if (!File.Exists(jsonfile)) return;
            // This read sits outside the try, so an unreadable file throws to the caller instead
            // of being logged.
            string jsonContent = File.ReadAllText(jsonfile);
            try
            {
                // Without a target type the result is a Json.NET token tree, so each member access
                // below is resolved at run time and yields null for a key the file lacks.
                dynamic deserializedObject = JsonConvert.DeserializeObject(jsonContent);
                if (deserializedObject.WorkingDir != null)
                {
                    this.WorkingDir = deserializedObject.WorkingDir?.ToString() ?? "C:\\dorronex";
                }
                if (deserializedObject.EpwPath != null)
                {
                    this.EpwPath = deserializedObject.EpwPath?.ToString();
                }
                if (deserializedObject.DdyPath != null)
                {
                    this.DdyPath = deserializedObject.DdyPath?.ToString();
                }
                if (deserializedObject.StatPath != null)
                {
                    this.StatPath = deserializedObject.StatPath?.ToString();
                }
                if (deserializedObject.North != null)
                    this.North = Convert.ToDouble(deserializedObject.North.ToString());
                if (deserializedObject.StartMon != null)
                    this.StartMon = Convert.ToInt32(deserializedObject.StartMon.ToString());
                if (deserializedObject.StartDay != null)
                    this.StartDay = Convert.ToInt32(deserializedObject.StartDay.ToString());
                if (deserializedObject.EndMon != null)
                    this.EndMon = Convert.ToInt32(deserializedObject.EndMon.ToString());
                if (deserializedObject.EndDay != null)
                    this.EndDay = Convert.ToInt32(deserializedObject.EndDay.ToString());
                if (deserializedObject.StartHour != null)
                    this.StartHour = Convert.ToInt32(deserializedObject.StartHour.ToString());
                if (deserializedObject.EndHour != null)
                    this.EndHour = Convert.ToInt32(deserializedObject.EndHour.ToString());
                if (deserializedObject.WindVector != null)
                {
                    // Each component keeps its default when its key is absent, so {"X":0,"Y":1}
                    // yields (0, 1, 0) and an empty object yields (1, 0, 0).
                    double x = 1;
                    double y = 0;
                    double z = 0;
                    if (deserializedObject.WindVector.X != null)
                        x = Convert.ToDouble(deserializedObject.WindVector.X.ToString());
                    if (deserializedObject.WindVector.Y != null)
                        y = Convert.ToDouble(deserializedObject.WindVector.Y.ToString());
                    if (deserializedObject.WindVector.Z != null)
                        z = Convert.ToDouble(deserializedObject.WindVector.Z.ToString());
                    this.WindVector = new Model_Vector(x, y, z);
                }
                if (deserializedObject.Windward != null)
                    this.Windward = Convert.ToDouble(deserializedObject.Windward.ToString());
                if (deserializedObject.Leeward != null)
                    this.Leeward = Convert.ToDouble(deserializedObject.Leeward.ToString());
                if (deserializedObject.Sides != null)
                    this.Sides = Convert.ToDouble(deserializedObject.Sides.ToString());
                if (deserializedObject.Height != null)
                    this.Height = Convert.ToDouble(deserializedObject.Height.ToString());
                if (deserializedObject.MeshSizeOfMeshing != null)
                    this.MeshSizeOfMeshing = Convert.ToDouble(deserializedObject.MeshSizeOfMeshing.ToString());
                if (deserializedObject.MeshSizeOfProbe != null)
                    this.MeshSizeOfProbe = Convert.ToDouble(deserializedObject.MeshSizeOfProbe.ToString());
                if (deserializedObject.HeightofSample != null)
                    this.HeightofSample = Convert.ToDouble(deserializedObject.HeightofSample.ToString());
                if (deserializedObject.CpuNumber != null)
                    this.CpuNumber = Convert.ToInt32(deserializedObject.CpuNumber.ToString());
                // Reached only when every key converted without error.
                this.SaveToRhino();
            }
            catch (Exception ex)
            {
                // The caller gets no signal of failure; only the message reaches debug output.
                Debug.WriteLine($"反序列化失败: {ex.Message}");
            }
        }
    }
}
