/*
 * The construction editors through the parts that touch no WPF type: the renaming of
 * edited opaque and window materials, choosing a window construction in
 * ViewModel_ReviseWindowConstructionDefine and a construction set in
 * ViewModel_ReviseConstructionSetDefine, and the user's revised libraries offered for set slots.
 */
using System.Collections.ObjectModel;
using DorroNex.ViewModels;
using Xunit;

namespace DorroNex.Tests
{
    /// <summary>
    /// Each test makes its view model afresh. The revised-library test leaves its two JSON files in
    /// the user's application-data folder, so a ViewModel_ReviseConstructionSetDefine made later
    /// under the same account also offers Revised Wall and Revised Window.
    /// </summary>
    public class ConstructionLibraryTests
    {
        [Fact]
        public void MaterialItem_TagsTheNameWithTheEditedProperties()
        {
            // Filled as the revise window fills it from 09J908-3.json: values set before the
            // baseline leave the name alone.
            var brick = new MaterialItem { Display_name = "Brick", Identifier = "Brick", Conductivity = 0.9, Density = 1920 };
            Assert.Equal("Brick", brick.Display_name);
            // From here on, the name is compared against the values captured now: Conductivity 0.9
            // and Density 1920.
            brick.SaveOriginalValues();

            brick.Conductivity = 1.0;
            // For an opaque material, the suffix is the lowercase property name with no value, and
            // Identifier follows Display_name.
            Assert.Equal("Brick_conductivity", brick.Display_name);
            Assert.Equal("Brick_conductivity", brick.Identifier);

            // Back to the baseline, then another edit: only the properties still changed are named.
            brick.Conductivity = 0.9;
            // Restoring 0.9 removes the suffix entirely rather than leaving Brick_conductivity,
            // and the tuple checks both names in one assertion.
            Assert.Equal(("Brick", "Brick"), (brick.Display_name, brick.Identifier));
            brick.Density = 2000;
            Assert.Equal("Brick_density", brick.Display_name);
            Assert.Equal("Brick_density", brick.Identifier);
        }

        [Fact]
        public void WindowMaterialItem_AppendsTheEditedValue()
        {
            var glass = new WindowMaterialItem { Display_name = "Glass", Identifier = "Glass", Shgc = 0.6, Vt = 0.7 };
            Assert.Equal("Glass", glass.Display_name);
            glass.SaveOriginalValues();

            glass.Shgc = 0.5;

            // Unlike MaterialItem, a window material's suffix carries the new value: the property
            // name shgc followed by 0.5.
            Assert.Equal("Glass_shgc0.5", glass.Display_name);
            Assert.Equal("Glass_shgc0.5", glass.Identifier);

            // A second value replaces the first one's suffix; a value set back to the saved one
            // drops its suffix and leaves the others.
            glass.Shgc = 0.4;
            glass.Vt = 0.8;
            // Here the shgc suffix comes before vt, and each suffix shows only its latest value,
            // so 0.5 no longer appears.
            Assert.Equal(("Glass_shgc0.4_vt0.8", "Glass_shgc0.4_vt0.8"), (glass.Display_name, glass.Identifier));
            glass.Shgc = 0.6;
            Assert.Equal(("Glass_vt0.8", "Glass_vt0.8"), (glass.Display_name, glass.Identifier));
        }

        [Fact]
        public void ChoosingAWindowConstruction_LoadsItsGlazingForEditing()
        {
            var vm = new ViewModel_ReviseWindowConstructionDefine();
            // The names join the library's fields with :: and are read from the bundled library
            // data, so this test depends on that entry being present.
            Assert.Contains("RISN-TG013-2012::AluminumTB::6Low-E+12Ar+6C", vm.WindowConstructionNames);

            // Setting the name is what fills SelectedWindowMaterials; no separate load call is
            // made.
            vm.SelectedWindowConstructionName = "RISN-TG013-2012::AluminumTB::6Low-E+12Ar+6C";

            WindowMaterialItem glazing = Assert.Single(vm.SelectedWindowMaterials);
            // The identifier reads as the construction name with spaces in place of :: and Glazing
            // appended, and the second choice below follows the same pattern.
            Assert.Equal("RISN-TG013-2012 AluminumTB 6Low-E+12Ar+6C Glazing", glazing.Identifier);
            Assert.Equal("EnergyWindowMaterialSimpleGlazSys", glazing.Type);
            Assert.Equal((0.33, 0.51, 2.1), (glazing.Shgc, glazing.Vt, glazing.U_factor));
            // The loaded values are the baseline, so an edit in the grid renames the material.
            glazing.U_factor = 1.8;
            // The suffix uses the property name u_factor, the same spelling as the u_factor key in
            // the user file written below.
            Assert.Equal("RISN-TG013-2012 AluminumTB 6Low-E+12Ar+6C Glazing_u_factor1.8", glazing.Identifier);

            vm.SelectedWindowConstructionName = "RISN-TG013-2012::Aluminum::6C";
            // Choosing another construction replaces the previous material list instead of adding
            // to it, so exactly one material remains.
            Assert.Equal("RISN-TG013-2012 Aluminum 6C Glazing", Assert.Single(vm.SelectedWindowMaterials).Identifier);
        }

        [Fact]
        public void ChoosingAConstructionSet_FillsItsElevenConstructions()
        {
            var vm = new ViewModel_ReviseConstructionSetDefine();
            Assert.Contains("09J908-3::ColdZone::Mass", vm.ConstructionSetNames);

            // This set comes from a different library than the name checked above, and choosing it
            // fills all eleven slots.
            vm.SelectedConstructionSetName = "2004::ClimateZone5::Metal Building";

            // The order follows the Slots helper. Generic Exterior Door appears twice because the
            // exterior door slot and the overhead door slot both hold it.
            Assert.Equal(new[]
            {
                "Insulated Metal Building Wall", "Generic Underground Wall", "Generic Exposed Floor", "Generic Ground Slab",
                "Insulated Metal Building Roof", "U 0.57 SHGC 0.39 Simple Glazing Window",
                "U 1.17 SHGC 0.49 Simple Glazing Skylight", "U 0.67 SHGC 0.39 Simple Glazing Window",
                "Generic Exterior Door", "Generic Double Pane", "Generic Exterior Door",
            }, Slots(vm).Select(s => s.Value));
        }

        [Fact]
        public void RevisedLibraries_AreOfferedForTheMatchingSlots()
        {
            // Written as the revise windows export them; a bundled name is offered only once.
            WriteUserFile("ixviren_revisedconstruction.json", @"{
                ""Revised Wall"":{""display_name"":""Revised Wall"",""type"":""OpaqueConstruction"",""identifier"":""Revised Wall"",""materials"":[]},
                ""Generic Roof"":{""display_name"":""Generic Roof"",""type"":""OpaqueConstruction"",""identifier"":""Generic Roof"",""materials"":[]}}");
            WriteUserFile("ixviren_revisedwindowconstruction.json", @"{""Revised Window"":{""display_name"":""Revised Window"",
                ""type"":""WindowConstruction"",""identifier"":""Revised Window"",""materials"":[{""display_name"":""Glass_shgc0.5"",
                ""identifier"":""Glass_shgc0.5"",""type"":""EnergyWindowMaterialSimpleGlazSys"",""shgc"":0.5,""vt"":0.7,""u_factor"":2.0}]}}");

            var vm = new ViewModel_ReviseConstructionSetDefine();

            // Each of the five opaque lists takes the revised opaque construction and none of them
            // takes the window one.
            foreach (var opaque in new[] { vm.WallConstructionIdentifiers, vm.FloorConstructionIdentifiers,
                vm.RoofCeilingConstructionIdentifiers, vm.DoorConstructionIdentifiers, vm.OverheadConstructionIdentifiers })
            {
                Assert.Contains("Revised Wall", opaque);
                // Assert.Single with a value fails when Generic Roof is listed twice, so the
                // revised entry with a bundled name must not add a second copy.
                Assert.Single(opaque, "Generic Roof");
                Assert.DoesNotContain("Revised Window", opaque);
            }
            // Each of the four glazed lists takes the revised window construction and none of them
            // takes the opaque one.
            foreach (var glazed in new[] { vm.WindowConstructionIdentifiers, vm.SkylightConstructionIdentifiers,
                vm.OperableConstructionIdentifiers, vm.ExteriorGlassConstructionIdentifiers })
            {
                Assert.Contains("Revised Window", glazed);
                Assert.DoesNotContain("Revised Wall", glazed);
            }
        }

        /// <summary>Each chosen construction of the set with the identifiers its combo box offers.</summary>
        private static (string Value, ObservableCollection<string> Offered)[] Slots(ViewModel_ReviseConstructionSetDefine vm) => new[]
        {
            (vm.SelectedWallExteriorConstruction, vm.WallConstructionIdentifiers),
            (vm.SelectedWallGroundConstruction, vm.WallConstructionIdentifiers),
            (vm.SelectedFloorExteriorConstruction, vm.FloorConstructionIdentifiers),
            (vm.SelectedFloorGroundConstruction, vm.FloorConstructionIdentifiers),
            (vm.SelectedRoofCeilingExteriorConstruction, vm.RoofCeilingConstructionIdentifiers),
            (vm.SelectedWindowConstruction, vm.WindowConstructionIdentifiers),
            (vm.SelectedSkylightConstruction, vm.SkylightConstructionIdentifiers),
            (vm.SelectedOperableConstruction, vm.OperableConstructionIdentifiers),
            (vm.SelectedDoorExteriorConstruction, vm.DoorConstructionIdentifiers),
            (vm.SelectedDoorExteriorGlassConstruction, vm.ExteriorGlassConstructionIdentifiers),
            (vm.SelectedDoorOverheadConstruction, vm.OverheadConstructionIdentifiers),
        };

        private static void WriteUserFile(string file, string json)
        {
            // This is where the construction-set view model looks for revised libraries.
            // GetFolderPath is called without the Create option, and the folders beneath it are
            // created by the next line.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "ladybug_tools", "standards", "constructions");
            Directory.CreateDirectory(folder);
            // An existing file with the same name is overwritten, so each run starts from exactly
            // this JSON.
            File.WriteAllText(Path.Combine(folder, file), json);
        }
    }
}
