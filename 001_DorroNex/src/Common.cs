/*
 * Turns the plug-in's enum choices into library identifier strings, and reads JSON libraries of
 * constructions and modifiers from disk. Program types and construction sets are looked up in
 * static dictionaries keyed by enum. Modifiers and modifier sets go through switch-based extension
 * methods, and UDFItem values, cast to int, go through attributeTypes. JsonReader holds paths
 * fixed once at type initialization, either beside the executing assembly or under the user's
 * roaming application-data folder. Callers pass one of those paths to GetConstructionNames or
 * GetModifiersNames, which return the top-level keys or the identifier fields along with the
 * parsed JObject, or null for both when reading or parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Tgk.Core;
using Tgk.Http;
using Color = System.Drawing.Color;

namespace DorroNex
{
    /// <summary>
    /// Static, so the two methods below that take a `this` parameter work as extension methods; C#
    /// allows those only in a top-level, non-generic static class. Every table and enum here is
    /// shared by all callers, and the static dictionaries are built once, when the type is
    /// initialized.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Maps each of the 23 ProgramType members to an identifier of the form 'GB55015-2021::'
        /// plus a suffix; e.g. ProgramType.ResidentialBKT gives 'GB55015-2021::Residential-B-KT'.
        /// Reading with the indexer throws KeyNotFoundException for a key that has no entry, so a
        /// member added to ProgramType needs an entry here too; TryGetValue returns false instead.
        /// The readonly keyword fixes only the field reference: the dictionary stays publicly
        /// mutable, and an Add or Remove by any caller is seen by all.
        /// </summary>
        public static readonly Dictionary<ProgramType, string> programs =
            new Dictionary<ProgramType, string>()
            {
                { ProgramType.Commercial, "GB55015-2021::Commercial" },
                { ProgramType.HospitalIP, "GB55015-2021::Hospital-IP" },
                { ProgramType.HospitalOP, "GB55015-2021::Hospital-OP" },
                { ProgramType.Hotel, "GB55015-2021::Hotel" },
                { ProgramType.IndustrialA, "GB55015-2021::Industrial-a" },
                { ProgramType.IndustrialB, "GB55015-2021::Industrial-b" },
                { ProgramType.IndustrialC, "GB55015-2021::Industrial-c" },
                { ProgramType.IndustrialD, "GB55015-2021::Industrial-d" },
                { ProgramType.IndustrialE, "GB55015-2021::Industrial-e" },
                { ProgramType.IndustrialF, "GB55015-2021::Industrial-f" },
                { ProgramType.IndustrialG, "GB55015-2021::Industrial-g" },
                { ProgramType.Office, "GB55015-2021::Office" },
                { ProgramType.ResidentialABR, "GB55015-2021::Residential-A-BR" },
                { ProgramType.ResidentialABT, "GB55015-2021::Residential-A-BT" },
                { ProgramType.ResidentialAKT, "GB55015-2021::Residential-A-KT" },
                { ProgramType.ResidentialALR, "GB55015-2021::Residential-A-LR" },
                { ProgramType.ResidentialASR, "GB55015-2021::Residential-A-SR" },
                { ProgramType.ResidentialBBR, "GB55015-2021::Residential-B-BR" },
                { ProgramType.ResidentialBBT, "GB55015-2021::Residential-B-BT" },
                { ProgramType.ResidentialBKT, "GB55015-2021::Residential-B-KT" },
                { ProgramType.ResidentialBLR, "GB55015-2021::Residential-B-LR" },
                { ProgramType.ResidentialBSR, "GB55015-2021::Residential-B-SR" },
                { ProgramType.School, "GB55015-2021::School" },
            };

        /// <summary>
        /// Maps all 257 ConstructionSetType members to identifiers shaped
        /// 'vintage::ClimateZoneN::kind'. Seven vintages times 8 zones times 4 kinds gives 224
        /// entries, plus 32 pre_1980 sets and the single default. The enum's MetalBuilding becomes
        /// 'Metal Building' with a space, while SteelFramed and WoodFramed keep no space, so the
        /// strings can't be rebuilt by splitting member names; e.g. CZ4_MetalBuilding_2013 gives
        /// '2013::ClimateZone4::Metal Building'. The initializer calls Add for each pair, so a
        /// repeated key would make static initialization of Common fail with
        /// TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<ConstructionSetType, string> constructionSets =
            new Dictionary<ConstructionSetType, string>()
            {
                { ConstructionSetType.CZ1_Mass_1980_2004, "1980_2004::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_1980_2004, "1980_2004::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_1980_2004, "1980_2004::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_1980_2004, "1980_2004::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_1980_2004, "1980_2004::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_1980_2004, "1980_2004::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_1980_2004, "1980_2004::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_1980_2004, "1980_2004::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_1980_2004, "1980_2004::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_1980_2004, "1980_2004::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_1980_2004, "1980_2004::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_1980_2004, "1980_2004::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_1980_2004, "1980_2004::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_1980_2004, "1980_2004::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_1980_2004, "1980_2004::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_1980_2004, "1980_2004::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_1980_2004, "1980_2004::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_1980_2004, "1980_2004::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_1980_2004, "1980_2004::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_1980_2004, "1980_2004::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_1980_2004, "1980_2004::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_1980_2004, "1980_2004::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_1980_2004, "1980_2004::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_1980_2004, "1980_2004::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_1980_2004, "1980_2004::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_1980_2004, "1980_2004::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_1980_2004, "1980_2004::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_1980_2004, "1980_2004::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_1980_2004, "1980_2004::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_1980_2004, "1980_2004::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_1980_2004, "1980_2004::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_1980_2004, "1980_2004::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2004, "2004::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2004, "2004::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2004, "2004::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2004, "2004::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2004, "2004::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2004, "2004::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2004, "2004::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2004, "2004::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2004, "2004::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2004, "2004::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2004, "2004::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2004, "2004::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2004, "2004::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2004, "2004::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2004, "2004::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2004, "2004::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2004, "2004::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2004, "2004::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2004, "2004::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2004, "2004::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2004, "2004::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2004, "2004::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2004, "2004::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2004, "2004::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2004, "2004::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2004, "2004::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2004, "2004::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2004, "2004::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2004, "2004::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2004, "2004::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2004, "2004::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2004, "2004::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2007, "2007::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2007, "2007::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2007, "2007::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2007, "2007::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2007, "2007::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2007, "2007::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2007, "2007::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2007, "2007::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2007, "2007::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2007, "2007::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2007, "2007::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2007, "2007::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2007, "2007::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2007, "2007::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2007, "2007::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2007, "2007::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2007, "2007::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2007, "2007::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2007, "2007::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2007, "2007::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2007, "2007::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2007, "2007::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2007, "2007::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2007, "2007::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2007, "2007::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2007, "2007::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2007, "2007::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2007, "2007::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2007, "2007::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2007, "2007::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2007, "2007::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2007, "2007::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2010, "2010::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2010, "2010::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2010, "2010::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2010, "2010::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2010, "2010::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2010, "2010::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2010, "2010::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2010, "2010::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2010, "2010::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2010, "2010::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2010, "2010::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2010, "2010::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2010, "2010::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2010, "2010::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2010, "2010::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2010, "2010::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2010, "2010::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2010, "2010::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2010, "2010::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2010, "2010::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2010, "2010::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2010, "2010::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2010, "2010::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2010, "2010::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2010, "2010::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2010, "2010::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2010, "2010::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2010, "2010::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2010, "2010::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2010, "2010::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2010, "2010::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2010, "2010::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2013, "2013::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2013, "2013::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2013, "2013::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2013, "2013::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2013, "2013::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2013, "2013::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2013, "2013::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2013, "2013::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2013, "2013::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2013, "2013::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2013, "2013::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2013, "2013::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2013, "2013::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2013, "2013::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2013, "2013::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2013, "2013::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2013, "2013::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2013, "2013::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2013, "2013::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2013, "2013::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2013, "2013::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2013, "2013::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2013, "2013::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2013, "2013::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2013, "2013::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2013, "2013::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2013, "2013::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2013, "2013::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2013, "2013::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2013, "2013::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2013, "2013::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2013, "2013::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2016, "2016::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2016, "2016::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2016, "2016::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2016, "2016::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2016, "2016::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2016, "2016::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2016, "2016::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2016, "2016::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2016, "2016::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2016, "2016::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2016, "2016::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2016, "2016::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2016, "2016::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2016, "2016::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2016, "2016::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2016, "2016::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2016, "2016::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2016, "2016::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2016, "2016::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2016, "2016::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2016, "2016::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2016, "2016::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2016, "2016::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2016, "2016::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2016, "2016::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2016, "2016::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2016, "2016::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2016, "2016::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2016, "2016::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2016, "2016::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2016, "2016::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2016, "2016::ClimateZone8::WoodFramed" },
                { ConstructionSetType.CZ1_Mass_2019, "2019::ClimateZone1::Mass" },
                { ConstructionSetType.CZ1_MetalBuilding_2019, "2019::ClimateZone1::Metal Building" },
                { ConstructionSetType.CZ1_SteelFramed_2019, "2019::ClimateZone1::SteelFramed" },
                { ConstructionSetType.CZ1_WoodFramed_2019, "2019::ClimateZone1::WoodFramed" },
                { ConstructionSetType.CZ2_Mass_2019, "2019::ClimateZone2::Mass" },
                { ConstructionSetType.CZ2_MetalBuilding_2019, "2019::ClimateZone2::Metal Building" },
                { ConstructionSetType.CZ2_SteelFramed_2019, "2019::ClimateZone2::SteelFramed" },
                { ConstructionSetType.CZ2_WoodFramed_2019, "2019::ClimateZone2::WoodFramed" },
                { ConstructionSetType.CZ3_Mass_2019, "2019::ClimateZone3::Mass" },
                { ConstructionSetType.CZ3_MetalBuilding_2019, "2019::ClimateZone3::Metal Building" },
                { ConstructionSetType.CZ3_SteelFramed_2019, "2019::ClimateZone3::SteelFramed" },
                { ConstructionSetType.CZ3_WoodFramed_2019, "2019::ClimateZone3::WoodFramed" },
                { ConstructionSetType.CZ4_Mass_2019, "2019::ClimateZone4::Mass" },
                { ConstructionSetType.CZ4_MetalBuilding_2019, "2019::ClimateZone4::Metal Building" },
                { ConstructionSetType.CZ4_SteelFramed_2019, "2019::ClimateZone4::SteelFramed" },
                { ConstructionSetType.CZ4_WoodFramed_2019, "2019::ClimateZone4::WoodFramed" },
                { ConstructionSetType.CZ5_Mass_2019, "2019::ClimateZone5::Mass" },
                { ConstructionSetType.CZ5_MetalBuilding_2019, "2019::ClimateZone5::Metal Building" },
                { ConstructionSetType.CZ5_SteelFramed_2019, "2019::ClimateZone5::SteelFramed" },
                { ConstructionSetType.CZ5_WoodFramed_2019, "2019::ClimateZone5::WoodFramed" },
                { ConstructionSetType.CZ6_Mass_2019, "2019::ClimateZone6::Mass" },
                { ConstructionSetType.CZ6_MetalBuilding_2019, "2019::ClimateZone6::Metal Building" },
                { ConstructionSetType.CZ6_SteelFramed_2019, "2019::ClimateZone6::SteelFramed" },
                { ConstructionSetType.CZ6_WoodFramed_2019, "2019::ClimateZone6::WoodFramed" },
                { ConstructionSetType.CZ7_Mass_2019, "2019::ClimateZone7::Mass" },
                { ConstructionSetType.CZ7_MetalBuilding_2019, "2019::ClimateZone7::Metal Building" },
                { ConstructionSetType.CZ7_SteelFramed_2019, "2019::ClimateZone7::SteelFramed" },
                { ConstructionSetType.CZ7_WoodFramed_2019, "2019::ClimateZone7::WoodFramed" },
                { ConstructionSetType.CZ8_Mass_2019, "2019::ClimateZone8::Mass" },
                { ConstructionSetType.CZ8_MetalBuilding_2019, "2019::ClimateZone8::Metal Building" },
                { ConstructionSetType.CZ8_SteelFramed_2019, "2019::ClimateZone8::SteelFramed" },
                { ConstructionSetType.CZ8_WoodFramed_2019, "2019::ClimateZone8::WoodFramed" },
                { ConstructionSetType.DefaultGenericConstructionSet, "Default Generic Construction Set" },
                { ConstructionSetType.Pre1980_CZ1_Mass, "pre_1980::ClimateZone1::Mass" },
                { ConstructionSetType.Pre1980_CZ1_MetalBuilding, "pre_1980::ClimateZone1::Metal Building" },
                { ConstructionSetType.Pre1980_CZ1_SteelFramed, "pre_1980::ClimateZone1::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ1_WoodFramed, "pre_1980::ClimateZone1::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ2_Mass, "pre_1980::ClimateZone2::Mass" },
                { ConstructionSetType.Pre1980_CZ2_MetalBuilding, "pre_1980::ClimateZone2::Metal Building" },
                { ConstructionSetType.Pre1980_CZ2_SteelFramed, "pre_1980::ClimateZone2::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ2_WoodFramed, "pre_1980::ClimateZone2::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ3_Mass, "pre_1980::ClimateZone3::Mass" },
                { ConstructionSetType.Pre1980_CZ3_MetalBuilding, "pre_1980::ClimateZone3::Metal Building" },
                { ConstructionSetType.Pre1980_CZ3_SteelFramed, "pre_1980::ClimateZone3::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ3_WoodFramed, "pre_1980::ClimateZone3::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ4_Mass, "pre_1980::ClimateZone4::Mass" },
                { ConstructionSetType.Pre1980_CZ4_MetalBuilding, "pre_1980::ClimateZone4::Metal Building" },
                { ConstructionSetType.Pre1980_CZ4_SteelFramed, "pre_1980::ClimateZone4::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ4_WoodFramed, "pre_1980::ClimateZone4::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ5_Mass, "pre_1980::ClimateZone5::Mass" },
                { ConstructionSetType.Pre1980_CZ5_MetalBuilding, "pre_1980::ClimateZone5::Metal Building" },
                { ConstructionSetType.Pre1980_CZ5_SteelFramed, "pre_1980::ClimateZone5::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ5_WoodFramed, "pre_1980::ClimateZone5::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ6_Mass, "pre_1980::ClimateZone6::Mass" },
                { ConstructionSetType.Pre1980_CZ6_MetalBuilding, "pre_1980::ClimateZone6::Metal Building" },
                { ConstructionSetType.Pre1980_CZ6_SteelFramed, "pre_1980::ClimateZone6::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ6_WoodFramed, "pre_1980::ClimateZone6::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ7_Mass, "pre_1980::ClimateZone7::Mass" },
                { ConstructionSetType.Pre1980_CZ7_MetalBuilding, "pre_1980::ClimateZone7::Metal Building" },
                { ConstructionSetType.Pre1980_CZ7_SteelFramed, "pre_1980::ClimateZone7::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ7_WoodFramed, "pre_1980::ClimateZone7::WoodFramed" },
                { ConstructionSetType.Pre1980_CZ8_Mass, "pre_1980::ClimateZone8::Mass" },
                { ConstructionSetType.Pre1980_CZ8_MetalBuilding, "pre_1980::ClimateZone8::Metal Building" },
                { ConstructionSetType.Pre1980_CZ8_SteelFramed, "pre_1980::ClimateZone8::SteelFramed" },
                { ConstructionSetType.Pre1980_CZ8_WoodFramed, "pre_1980::ClimateZone8::WoodFramed" }
            };
        /// <summary>
        /// Extension method, called as value.GetModifiersName(); it returns the modifier identifier
        /// for that member. Names come out in lower snake case, and the trailing number that the
        /// member spells with underscores becomes a decimal; e.g. GenericExteriorWindowVis_0_64
        /// gives 'generic_exterior_window_vis_0.64'.
        /// </summary>
        public static string GetModifiersName(this ModifiersType modifier)
        {
            // The discard arm catches any value without a named arm, such as an integer cast to
            // ModifiersType outside 0 to 18, and yields string.Empty instead of throwing, unlike
            // GetModifiersSetName below. A member added to ModifiersType without its own arm
            // therefore silently maps to an empty string, so an empty result means no arm matched.
            return modifier switch
            {
                ModifiersType.AirBoundary => "air_boundary",
                ModifiersType.Black => "black",
                ModifiersType.GenericCeiling_0_80 => "generic_ceiling_0.80",
                ModifiersType.GenericCeilingExteriorSide_0_35 => "generic_ceiling_exterior_side_0.35",
                ModifiersType.GenericContext_0_20 => "generic_context_0.20",
                ModifiersType.GenericExteriorScreenedWindowSol_0_19 => "generic_exterior_screened_window_sol_0.19",
                ModifiersType.GenericExteriorScreenedWindowVis_0_32 => "generic_exterior_screened_window_vis_0.32",
                ModifiersType.GenericExteriorShade_0_35 => "generic_exterior_shade_0.35",
                ModifiersType.GenericExteriorWindowSol_0_37 => "generic_exterior_window_sol_0.37",
                ModifiersType.GenericExteriorWindowVis_0_64 => "generic_exterior_window_vis_0.64",
                ModifiersType.GenericFloor_0_20 => "generic_floor_0.20",
                ModifiersType.GenericFloorExteriorSide_0_50 => "generic_floor_exterior_side_0.50",
                ModifiersType.GenericInteriorShade_0_50 => "generic_interior_shade_0.50",
                ModifiersType.GenericInteriorWindowSol_0_77 => "generic_interior_window_sol_0.77",
                ModifiersType.GenericInteriorWindowVis_0_88 => "generic_interior_window_vis_0.88",
                ModifiersType.GenericOpaqueDoor_0_50 => "generic_opaque_door_0.50",
                ModifiersType.GenericWall_0_50 => "generic_wall_0.50",
                ModifiersType.GenericWallExteriorSide_0_35 => "generic_wall_exterior_side_0.35",
                ModifiersType.WhiteGlow => "white_glow",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Extension method that returns the modifier-set identifier for a ModifiersSetType. Each
        /// string spells the member name exactly; e.g. Generic_Interior_Solar_Modifier_Set gives
        /// 'Generic_Interior_Solar_Modifier_Set'. So for the four named members the result equals
        /// calling ToString on the value.
        /// </summary>
        public static string GetModifiersSetName(this ModifiersSetType modifierSet)
        {
            // Any value outside the four named members reaches the discard arm and throws
            // ArgumentOutOfRangeException carrying the parameter name and the value. This is the
            // opposite of GetModifiersName, which returns an empty string, so a new
            // ModifiersSetType member fails loudly until it gets its own arm.
            return modifierSet switch
            {
                ModifiersSetType.Generic_Exterior_Solar_Modifier_Set => "Generic_Exterior_Solar_Modifier_Set",
                ModifiersSetType.Generic_Exterior_Visible_Modifier_Set => "Generic_Exterior_Visible_Modifier_Set",
                ModifiersSetType.Generic_Interior_Solar_Modifier_Set => "Generic_Interior_Solar_Modifier_Set",
                ModifiersSetType.Generic_Interior_Visible_Modifier_Set => "Generic_Interior_Visible_Modifier_Set",
                _ => throw new ArgumentOutOfRangeException(nameof(modifierSet), modifierSet, null)
            };
        }

        /// <summary>
        /// Keys are UDFItem values cast to int, so they run from 1 to 9 because the enum starts at
        /// Program = 1; e.g. (int)UDFItem.WinwallRatio is 5 and maps to 'WinwallRatio'. Each value
        /// repeats the member's name. No entry exists for 0, which is default(UDFItem), so the
        /// indexer throws KeyNotFoundException for 0 and for any other int outside 1 to 9.
        /// </summary>
        public static readonly Dictionary<int, string> attributeTypes = new Dictionary<int, string>()
        {
            { (int)UDFItem.Program, "Program"},
            { (int)UDFItem.ConstructionSet, "ConstructionSet"},
            { (int)UDFItem.FloorInf, "FloorInf"},
            { (int)UDFItem.UwgBuildingType, "UwgBuildingType"},
            { (int)UDFItem.WinwallRatio, "WinwallRatio"},
            { (int)UDFItem.Modifiers, "Modifiers"},
            { (int)UDFItem.ModifiersSet, "ModifiersSet"},
            { (int)UDFItem.FaceType, "FaceType"},
            { (int)UDFItem.Construction, "Construction"},
        };

        /// <summary>
        /// Groups the library file paths with the two readers that open them. Its static fields
        /// belong to this nested type, so they are set by its own static initialization,
        /// independent of Common's. Every path is built only once and none is checked for existence
        /// here, so a missing file is first noticed when a reader returns null.
        /// </summary>
        public class JsonReader
        {
            /// <summary>
            /// Directory of the assembly whose code is running here, taken from Assembly.Location.
            /// The Resource paths below therefore follow wherever that assembly is loaded from, not
            /// the current working directory. Because this is a public non-readonly static,
            /// reassigning it later does not change the paths already combined from it.
            /// </summary>
            public static string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            /// <summary>
            /// The user's roaming application-data folder from
            /// Environment.SpecialFolder.ApplicationData. Only the two ixviren paths are built
            /// under it; the rest sit beside the assembly.
            /// </summary>
            public static string roamingdir =
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            /// <summary>
            /// Resolves to the assembly directory, then Resource, then opaque_construction.json.
            /// Path.Combine joins the parts with the platform's directory separator.
            /// </summary>
            public static string opaqueconstructionfile = Path.Combine(dir,  "Resource", "opaque_construction.json");
            /// <summary>
            /// Same Resource folder as the opaque file. Passing this path to GetConstructionNames
            /// lists the top-level keys of the window library.
            /// </summary>
            public static string windowconstructionfile = Path.Combine(dir,  "Resource", "window_construction.json");
            /// <summary>
            /// The field name starts with an underscore because a C# identifier cannot begin with a
            /// digit; the file on disk is '09J908-3.json' in the Resource folder.
            /// </summary>
            public static string _09J9083constructionfile = Path.Combine(dir, "Resource", "09J908-3.json");

            /// <summary>
            /// Resource-folder path to 'RISN-TG013-2012.json'. Like the others, it is fixed when
            /// JsonReader is initialized.
            /// </summary>
            public static string RISNconstructionfile =
                Path.Combine(dir, "Resource", "RISN-TG013-2012.json");

            /// <summary>
            /// Points into the roaming folder's ladybug_tools/standards/constructions subfolder,
            /// outside the assembly's own directory. Whether this file exists depends on what has
            /// been written there, not on what ships beside the assembly.
            /// </summary>
            public static string ixvirenconstructionfile = Path.Combine(roamingdir, "ladybug_tools", "standards",
                "constructions", "ixviren_construction.json");

            /// <summary>
            /// Sibling of the previous path in the same standards/constructions folder, differing
            /// only in the file name 'ixviren_revisedconstruction.json'.
            /// </summary>
            public static string ixvirenrevisedconstructionfile = Path.Combine(roamingdir, "ladybug_tools",
                "standards", "constructions", "ixviren_revisedconstruction.json");

            /// <summary>
            /// Resource-folder path to 'JGJ_T_449-2018.json', built the same way as the
            /// construction files above.
            /// </summary>
            public static string jgjjson = Path.Combine(dir, "Resource", "JGJ_T_449-2018.json");
            /// <summary>
            /// Resource-folder path to 'GB50015_2021.json'; like every path here, it is only a
            /// string until a reader opens it.
            /// </summary>
            public static string gbjson = Path.Combine(dir, "Resource", "GB50015_2021.json");

            /// <summary>
            /// 读取JSON文件中的所有构造名称
            /// </summary>
            public static List<string> GetConstructionNames(string filePath, out JObject jsonobject)
            {
                // Filled with each top-level property name in the order the JSON object lists
                // them. If the file holds an empty object '{}', the list stays empty and is still
                // returned, so an empty list means a readable but empty library, distinct from
                // null.
                List<string> constructionNames = new List<string>();
                // Declared outside the try so the parsed object can be handed back through the out
                // parameter after the block. It is read only on the success path, where parsing
                // has assigned it.
                JObject data;
                // Opening, reading and parsing the file all sit inside this one try. A missing
                // file, a denied read and malformed JSON therefore all end the same way, with null
                // results.
                try
                {
                    // Loads the whole file into memory at once as UTF-8, honouring a byte order
                    // mark if present. A null or empty filePath throws here and is caught below.
                    string json = File.ReadAllText(filePath);
                    // JObject.Parse requires the root to be a JSON object. A file whose root is an
                    // array or a bare value throws JsonReaderException, which the catch turns into
                    // a null result.
                    data = JObject.Parse(json);

                    // Only the root's direct properties are visited; nested objects inside each
                    // construction stay in the returned JObject and are never listed.
                    foreach (var property in data.Properties())
                    {
                        // Takes the property key itself, not any field inside its value, so each
                        // returned name can be used directly as jsonobject[name]. For a root of
                        // {'A': {...}, 'B': {...}} the list is A, B.
                        constructionNames.Add(property.Name);
                    }
                }
                catch (Exception ex)
                {
                    // Failure is reported only through Console, and the exception is not rethrown.
                    // Without a visible console, the caller learns of the failure solely from the
                    // null return.
                    Console.WriteLine("读取JSON文件时出错: " + ex.Message);
                    // An out parameter must be assigned before every return, so the failure path
                    // sets it to null explicitly.
                    jsonobject = null;
                    // Null, not an empty list, signals failure, so callers must test for null
                    // before iterating. Any names already added are discarded.
                    return null;
                }

                // Hands back the same parsed object the names were read from, so callers can look
                // up each listed name without opening the file again.
                jsonobject = data;
                return constructionNames;
            }

            /// <summary>
            /// Same read-and-parse flow as GetConstructionNames, but for each top-level property it
            /// returns the value's 'identifier' field instead of the key, so the strings come from
            /// inside each entry and need not equal the keys. For a root of {'k1': {'identifier':
            /// 'generic_wall_0.50'}}, the result is a one-item list holding generic_wall_0.50, and
            /// jsonobject['k1'] is still how that entry is reached.
            /// </summary>
            public static List<string> GetModifiersNames(string filePath, out JObject jsonobject)
            {
                // Collects modifier identifiers, one per top-level property, in file order.
                List<string> modifierNames = new List<string>();
                // Declared before the try so it can be returned through the out parameter once
                // parsing and collection succeed.
                JObject data;
                // The try also covers the per-entry identifier lookups, so one malformed entry
                // makes the entire call fail, not just that entry.
                try
                {
                    // Reads the whole file at once; a missing file or a null or empty path throws
                    // here and is caught below.
                    string json = File.ReadAllText(filePath);
                    // The root must be a JSON object; an array root throws and yields null
                    // results.
                    data = JObject.Parse(json);

                    // Visits only root-level properties, and each property's value must be an
                    // object carrying an 'identifier' field.
                    foreach (var property in data.Properties())
                    {
                        // property.Value['identifier'] yields null when an entry object lacks that
                        // field, and calling ToString on that null throws NullReferenceException.
                        // An entry whose value is not an object throws when indexed by a string
                        // key. Either exception lands in the catch, so the whole call returns null
                        // and any identifiers already gathered are dropped. For a string token,
                        // ToString gives the bare text without JSON quotes; a numeric identifier
                        // comes back as its text form.
                        modifierNames.Add(property.Value["identifier"].ToString());
                    }
                }
                catch (Exception ex)
                {
                    // The failure is only printed to the console; callers see just the null return
                    // and the null out value.
                    Console.WriteLine("读取JSON文件时出错: " + ex.Message);
                    // Clears the out value even though data may already hold a parsed object when
                    // an entry lookup failed, so callers never receive a JObject alongside a null
                    // list.
                    jsonobject = null;
                    // Null signals failure; an empty list instead means the root object had no
                    // properties.
                    return null;
                }

                // The returned object is the full parsed file, keyed by the original property
                // names, not by the identifiers in the list.
                jsonobject = data;
                return modifierNames;
            }
        }

        /// <summary>
        /// Sixteen building types with implicit values 0 to 15 in declaration order. Nothing in
        /// Common maps them to strings; the UwgBuildingType member of UDFItem is a separate value
        /// that only names the attribute.
        /// </summary>
        public enum UWGBuildingType
        {
            /// <summary>
            /// First member, so default(UWGBuildingType) is LargeOffice, and an unset field of this
            /// type reads as LargeOffice rather than as no choice.
            /// </summary>
            LargeOffice,
            MediumOffice,
            SmallOffice,
            MidriseApartment,
            Retail,
            StripMall,
            PrimarySchool,
            SecondarySchool,
            SmallHotel,
            LargeHotel,
            Hospital,
            Outpatient,
            Warehouse,
            SuperMarket,
            FullServiceRestaurant,
            /// <summary>
            /// Last member, value 15. An int above 15 can still be cast to UWGBuildingType and
            /// produces an unnamed value.
            /// </summary>
            QuickServiceRestaurant
        }

        /// <summary>
        /// Surface categories with implicit values 0 to 3, with Wall as the default. UDFItem also
        /// has a member named FaceType, reached as UDFItem.FaceType, while the bare name FaceType
        /// inside Common means this enum.
        /// </summary>
        public enum FaceType
        {
            Wall,
            RoofCeiling,
            Floor,
            /// <summary>
            /// This AirBoundary shares only its name with ModifiersType.AirBoundary. A cast between
            /// the enums keeps the number, not the name: (ModifiersType)FaceType.AirBoundary is
            /// value 3, which is GenericCeilingExteriorSide_0_35.
            /// </summary>
            AirBoundary,
        }

        /// <summary>
        /// Nineteen modifiers with implicit values 0 to 18, each paired with one arm in
        /// GetModifiersName, where the underscore-digit suffix becomes a decimal; e.g.
        /// GenericCeiling_0_80 gives 'generic_ceiling_0.80'. A member added here without a matching
        /// arm maps to an empty string.
        /// </summary>
        public enum ModifiersType
        {
            /// <summary>
            /// Value 0, so default(ModifiersType) is AirBoundary, and GetModifiersName on an unset
            /// value returns 'air_boundary', not an empty string.
            /// </summary>
            AirBoundary,
            Black,
            GenericCeiling_0_80,
            GenericCeilingExteriorSide_0_35,
            GenericContext_0_20,
            GenericExteriorScreenedWindowSol_0_19,
            GenericExteriorScreenedWindowVis_0_32,
            GenericExteriorShade_0_35,
            GenericExteriorWindowSol_0_37,
            GenericExteriorWindowVis_0_64,
            GenericFloor_0_20,
            GenericFloorExteriorSide_0_50,
            GenericInteriorShade_0_50,
            GenericInteriorWindowSol_0_77,
            GenericInteriorWindowVis_0_88,
            GenericOpaqueDoor_0_50,
            GenericWall_0_50,
            GenericWallExteriorSide_0_35,
            /// <summary>
            /// Value 18, the last named member; any higher value has no arm and yields an empty
            /// string.
            /// </summary>
            WhiteGlow,
        }

        /// <summary>
        /// Four modifier sets with values 0 to 3. GetModifiersSetName returns each member's own
        /// name and throws for any other value.
        /// </summary>
        public enum ModifiersSetType
        {
            /// <summary>
            /// Value 0 and therefore the default, so an unset ModifiersSetType resolves to
            /// 'Generic_Exterior_Solar_Modifier_Set'.
            /// </summary>
            Generic_Exterior_Solar_Modifier_Set,
            Generic_Exterior_Visible_Modifier_Set,
            Generic_Interior_Solar_Modifier_Set,
            Generic_Interior_Visible_Modifier_Set,
        }

        /// <summary>
        /// Twenty-three program types with values 0 to 22, each with an entry in programs. The
        /// table inserts hyphens, e.g. ResidentialALR becomes 'Residential-A-LR' after the prefix,
        /// so the identifier can't be produced by ToString alone.
        /// </summary>
        public enum ProgramType
        {
            /// <summary>
            /// Value 0 and the enum's default, so an unset ProgramType looks up
            /// 'GB55015-2021::Commercial'.
            /// </summary>
            Commercial,
            HospitalIP,
            HospitalOP,
            Hotel,
            IndustrialA,
            IndustrialB,
            IndustrialC,
            IndustrialD,
            IndustrialE,
            IndustrialF,
            IndustrialG,
            Office,
            ResidentialABR,
            ResidentialABT,
            ResidentialAKT,
            ResidentialALR,
            ResidentialASR,
            ResidentialBBR,
            ResidentialBBT,
            ResidentialBKT,
            ResidentialBLR,
            ResidentialBSR,
            /// <summary>
            /// School, value 22, is the last member, and programs has no key above it.
            /// </summary>
            School,
        }

        /// <summary>
        /// 257 members with implicit values in declaration order: seven vintage blocks of 32 (zones
        /// 1 to 8, each with Mass, MetalBuilding, SteelFramed and WoodFramed), then the default,
        /// then the pre-1980 block. Within a vintage block the value is block*32 + (zone-1)*4 +
        /// kind; e.g. CZ3_SteelFramed_2010 is 3*32 + 2*4 + 2 = 106. Inserting a member shifts every
        /// later value.
        /// </summary>
        public enum ConstructionSetType
        {
            /// <summary>
            /// Value 0, so default(ConstructionSetType) is this 1980_2004 zone-1 mass set, not
            /// DefaultGenericConstructionSet.
            /// </summary>
            CZ1_Mass_1980_2004,
            CZ1_MetalBuilding_1980_2004,
            CZ1_SteelFramed_1980_2004,
            CZ1_WoodFramed_1980_2004,
            CZ2_Mass_1980_2004,
            CZ2_MetalBuilding_1980_2004,
            CZ2_SteelFramed_1980_2004,
            CZ2_WoodFramed_1980_2004,
            CZ3_Mass_1980_2004,
            CZ3_MetalBuilding_1980_2004,
            CZ3_SteelFramed_1980_2004,
            CZ3_WoodFramed_1980_2004,
            CZ4_Mass_1980_2004,
            CZ4_MetalBuilding_1980_2004,
            CZ4_SteelFramed_1980_2004,
            CZ4_WoodFramed_1980_2004,
            CZ5_Mass_1980_2004,
            CZ5_MetalBuilding_1980_2004,
            CZ5_SteelFramed_1980_2004,
            CZ5_WoodFramed_1980_2004,
            CZ6_Mass_1980_2004,
            CZ6_MetalBuilding_1980_2004,
            CZ6_SteelFramed_1980_2004,
            CZ6_WoodFramed_1980_2004,
            CZ7_Mass_1980_2004,
            CZ7_MetalBuilding_1980_2004,
            CZ7_SteelFramed_1980_2004,
            CZ7_WoodFramed_1980_2004,
            CZ8_Mass_1980_2004,
            CZ8_MetalBuilding_1980_2004,
            CZ8_SteelFramed_1980_2004,
            CZ8_WoodFramed_1980_2004,
            /// <summary>
            /// The 2004 block starts at value 32. Its strings begin with '2004::', while the block
            /// before maps to '1980_2004::'.
            /// </summary>
            CZ1_Mass_2004,
            CZ1_MetalBuilding_2004,
            CZ1_SteelFramed_2004,
            CZ1_WoodFramed_2004,
            CZ2_Mass_2004,
            CZ2_MetalBuilding_2004,
            CZ2_SteelFramed_2004,
            CZ2_WoodFramed_2004,
            CZ3_Mass_2004,
            CZ3_MetalBuilding_2004,
            CZ3_SteelFramed_2004,
            CZ3_WoodFramed_2004,
            CZ4_Mass_2004,
            CZ4_MetalBuilding_2004,
            CZ4_SteelFramed_2004,
            CZ4_WoodFramed_2004,
            CZ5_Mass_2004,
            CZ5_MetalBuilding_2004,
            CZ5_SteelFramed_2004,
            CZ5_WoodFramed_2004,
            CZ6_Mass_2004,
            CZ6_MetalBuilding_2004,
            CZ6_SteelFramed_2004,
            CZ6_WoodFramed_2004,
            CZ7_Mass_2004,
            CZ7_MetalBuilding_2004,
            CZ7_SteelFramed_2004,
            CZ7_WoodFramed_2004,
            CZ8_Mass_2004,
            CZ8_MetalBuilding_2004,
            CZ8_SteelFramed_2004,
            CZ8_WoodFramed_2004,
            CZ1_Mass_2007,
            CZ1_MetalBuilding_2007,
            CZ1_SteelFramed_2007,
            CZ1_WoodFramed_2007,
            CZ2_Mass_2007,
            CZ2_MetalBuilding_2007,
            CZ2_SteelFramed_2007,
            CZ2_WoodFramed_2007,
            CZ3_Mass_2007,
            CZ3_MetalBuilding_2007,
            CZ3_SteelFramed_2007,
            CZ3_WoodFramed_2007,
            CZ4_Mass_2007,
            CZ4_MetalBuilding_2007,
            CZ4_SteelFramed_2007,
            CZ4_WoodFramed_2007,
            CZ5_Mass_2007,
            CZ5_MetalBuilding_2007,
            CZ5_SteelFramed_2007,
            CZ5_WoodFramed_2007,
            CZ6_Mass_2007,
            CZ6_MetalBuilding_2007,
            CZ6_SteelFramed_2007,
            CZ6_WoodFramed_2007,
            CZ7_Mass_2007,
            CZ7_MetalBuilding_2007,
            CZ7_SteelFramed_2007,
            CZ7_WoodFramed_2007,
            CZ8_Mass_2007,
            CZ8_MetalBuilding_2007,
            CZ8_SteelFramed_2007,
            CZ8_WoodFramed_2007,
            /// <summary>
            /// Start of the 2010 block, value 96.
            /// </summary>
            CZ1_Mass_2010,
            CZ1_MetalBuilding_2010,
            CZ1_SteelFramed_2010,
            CZ1_WoodFramed_2010,
            CZ2_Mass_2010,
            CZ2_MetalBuilding_2010,
            CZ2_SteelFramed_2010,
            CZ2_WoodFramed_2010,
            CZ3_Mass_2010,
            CZ3_MetalBuilding_2010,
            CZ3_SteelFramed_2010,
            CZ3_WoodFramed_2010,
            CZ4_Mass_2010,
            CZ4_MetalBuilding_2010,
            CZ4_SteelFramed_2010,
            CZ4_WoodFramed_2010,
            CZ5_Mass_2010,
            CZ5_MetalBuilding_2010,
            CZ5_SteelFramed_2010,
            CZ5_WoodFramed_2010,
            CZ6_Mass_2010,
            CZ6_MetalBuilding_2010,
            CZ6_SteelFramed_2010,
            CZ6_WoodFramed_2010,
            CZ7_Mass_2010,
            CZ7_MetalBuilding_2010,
            CZ7_SteelFramed_2010,
            CZ7_WoodFramed_2010,
            CZ8_Mass_2010,
            CZ8_MetalBuilding_2010,
            CZ8_SteelFramed_2010,
            CZ8_WoodFramed_2010,
            CZ1_Mass_2013,
            CZ1_MetalBuilding_2013,
            CZ1_SteelFramed_2013,
            CZ1_WoodFramed_2013,
            CZ2_Mass_2013,
            CZ2_MetalBuilding_2013,
            CZ2_SteelFramed_2013,
            CZ2_WoodFramed_2013,
            CZ3_Mass_2013,
            CZ3_MetalBuilding_2013,
            CZ3_SteelFramed_2013,
            CZ3_WoodFramed_2013,
            CZ4_Mass_2013,
            CZ4_MetalBuilding_2013,
            CZ4_SteelFramed_2013,
            CZ4_WoodFramed_2013,
            CZ5_Mass_2013,
            CZ5_MetalBuilding_2013,
            CZ5_SteelFramed_2013,
            CZ5_WoodFramed_2013,
            CZ6_Mass_2013,
            CZ6_MetalBuilding_2013,
            CZ6_SteelFramed_2013,
            CZ6_WoodFramed_2013,
            CZ7_Mass_2013,
            CZ7_MetalBuilding_2013,
            CZ7_SteelFramed_2013,
            CZ7_WoodFramed_2013,
            CZ8_Mass_2013,
            CZ8_MetalBuilding_2013,
            CZ8_SteelFramed_2013,
            CZ8_WoodFramed_2013,
            CZ1_Mass_2016,
            CZ1_MetalBuilding_2016,
            CZ1_SteelFramed_2016,
            CZ1_WoodFramed_2016,
            CZ2_Mass_2016,
            CZ2_MetalBuilding_2016,
            CZ2_SteelFramed_2016,
            CZ2_WoodFramed_2016,
            CZ3_Mass_2016,
            CZ3_MetalBuilding_2016,
            CZ3_SteelFramed_2016,
            CZ3_WoodFramed_2016,
            CZ4_Mass_2016,
            CZ4_MetalBuilding_2016,
            CZ4_SteelFramed_2016,
            CZ4_WoodFramed_2016,
            CZ5_Mass_2016,
            CZ5_MetalBuilding_2016,
            CZ5_SteelFramed_2016,
            CZ5_WoodFramed_2016,
            CZ6_Mass_2016,
            CZ6_MetalBuilding_2016,
            CZ6_SteelFramed_2016,
            CZ6_WoodFramed_2016,
            CZ7_Mass_2016,
            CZ7_MetalBuilding_2016,
            CZ7_SteelFramed_2016,
            CZ7_WoodFramed_2016,
            CZ8_Mass_2016,
            CZ8_MetalBuilding_2016,
            CZ8_SteelFramed_2016,
            CZ8_WoodFramed_2016,
            CZ1_Mass_2019,
            CZ1_MetalBuilding_2019,
            CZ1_SteelFramed_2019,
            CZ1_WoodFramed_2019,
            CZ2_Mass_2019,
            CZ2_MetalBuilding_2019,
            CZ2_SteelFramed_2019,
            CZ2_WoodFramed_2019,
            CZ3_Mass_2019,
            CZ3_MetalBuilding_2019,
            CZ3_SteelFramed_2019,
            CZ3_WoodFramed_2019,
            CZ4_Mass_2019,
            CZ4_MetalBuilding_2019,
            CZ4_SteelFramed_2019,
            CZ4_WoodFramed_2019,
            CZ5_Mass_2019,
            CZ5_MetalBuilding_2019,
            CZ5_SteelFramed_2019,
            CZ5_WoodFramed_2019,
            CZ6_Mass_2019,
            CZ6_MetalBuilding_2019,
            CZ6_SteelFramed_2019,
            CZ6_WoodFramed_2019,
            CZ7_Mass_2019,
            CZ7_MetalBuilding_2019,
            CZ7_SteelFramed_2019,
            CZ7_WoodFramed_2019,
            CZ8_Mass_2019,
            CZ8_MetalBuilding_2019,
            CZ8_SteelFramed_2019,
            CZ8_WoodFramed_2019,
            /// <summary>
            /// Value 224, right after the seven vintage blocks. Its string has no '::' parts, so
            /// splitting construction-set identifiers on '::' gives one piece for this member and
            /// three for all others.
            /// </summary>
            DefaultGenericConstructionSet,
            /// <summary>
            /// Pre-1980 members put the vintage first in the enum name, but their strings keep the
            /// usual order; e.g. Pre1980_CZ1_Mass gives 'pre_1980::ClimateZone1::Mass'. This block
            /// runs from 225 to 256.
            /// </summary>
            Pre1980_CZ1_Mass,
            Pre1980_CZ1_MetalBuilding,
            Pre1980_CZ1_SteelFramed,
            Pre1980_CZ1_WoodFramed,
            Pre1980_CZ2_Mass,
            Pre1980_CZ2_MetalBuilding,
            Pre1980_CZ2_SteelFramed,
            Pre1980_CZ2_WoodFramed,
            Pre1980_CZ3_Mass,
            Pre1980_CZ3_MetalBuilding,
            Pre1980_CZ3_SteelFramed,
            Pre1980_CZ3_WoodFramed,
            Pre1980_CZ4_Mass,
            Pre1980_CZ4_MetalBuilding,
            Pre1980_CZ4_SteelFramed,
            Pre1980_CZ4_WoodFramed,
            Pre1980_CZ5_Mass,
            Pre1980_CZ5_MetalBuilding,
            Pre1980_CZ5_SteelFramed,
            Pre1980_CZ5_WoodFramed,
            Pre1980_CZ6_Mass,
            Pre1980_CZ6_MetalBuilding,
            Pre1980_CZ6_SteelFramed,
            Pre1980_CZ6_WoodFramed,
            Pre1980_CZ7_Mass,
            Pre1980_CZ7_MetalBuilding,
            Pre1980_CZ7_SteelFramed,
            Pre1980_CZ7_WoodFramed,
            Pre1980_CZ8_Mass,
            Pre1980_CZ8_MetalBuilding,
            Pre1980_CZ8_SteelFramed,
            /// <summary>
            /// Last member, value 256; the constructionSets table ends on the same member.
            /// </summary>
            Pre1980_CZ8_WoodFramed
        }

        /// <summary>
        /// Attribute kinds numbered from 1, not 0: Program is 1 and each later member adds one,
        /// ending with Construction at 9. These numbers are the keys of attributeTypes.
        /// </summary>
        public enum UDFItem
        {
            /// <summary>
            /// The explicit 1 makes default(UDFItem), value 0, an unnamed value that attributeTypes
            /// has no key for.
            /// </summary>
            Program = 1,
            /// <summary>
            /// Implicitly 2, one above Program.
            /// </summary>
            ConstructionSet,
            FloorInf,
            UwgBuildingType,
            WinwallRatio,
            Modifiers ,
            ModifiersSet ,
            FaceType,
            /// <summary>
            /// Value 9, the highest key attributeTypes holds.
            /// </summary>
            Construction,
        }
    }
}
