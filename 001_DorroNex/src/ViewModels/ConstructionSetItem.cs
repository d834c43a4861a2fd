/*
 * Plain data holders for a construction set: a named item with an identifier, plus one sub-object
 * each for walls, floors, roofs or ceilings, apertures and doors, each holding construction names
 * as strings. Every string starts empty and every sub-object is created up front. A new item
 * therefore never has null members and can be read or serialized without null checks.
 */
using System;

namespace DorroNex.ViewModels
{
    /// <summary>
    /// 构造集信息项
    /// </summary>
    public class ConstructionSetItem
    {
        public string Name { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Identifier { get; set; } = string.Empty;
        /// <summary>
        /// Each set object is created here, so callers can assign its strings directly through the
        /// parent item without creating the set first.
        /// </summary>
        public WallSet WallSet { get; set; } = new WallSet();
        public FloorSet FloorSet { get; set; } = new FloorSet();
        public RoofCeilingSet RoofCeilingSet { get; set; } = new RoofCeilingSet();
        public ApertureSet ApertureSet { get; set; } = new ApertureSet();
        public DoorSet DoorSet { get; set; } = new DoorSet();

        public ConstructionSetItem()
        {
        }
    }

    /// <summary>
    /// 墙体构造集
    /// </summary>
    public class WallSet
    {
        /// <summary>
        /// Type is a free string set by the caller; nothing in these classes fills it or checks it.
        /// </summary>
        public string Type { get; set; } = string.Empty;
        public string ExteriorConstruction { get; set; } = string.Empty;
        public string GroundConstruction { get; set; } = string.Empty;

        public WallSet()
        {
        }
    }

    /// <summary>
    /// 地面构造集
    /// </summary>
    public class FloorSet
    {
        public string Type { get; set; } = string.Empty;
        public string ExteriorConstruction { get; set; } = string.Empty;
        public string GroundConstruction { get; set; } = string.Empty;

        public FloorSet()
        {
        }
    }

    /// <summary>
    /// 屋顶构造集
    /// </summary>
    public class RoofCeilingSet
    {
        public string Type { get; set; } = string.Empty;
        public string ExteriorConstruction { get; set; } = string.Empty;

        public RoofCeilingSet()
        {
        }
    }

    /// <summary>
    /// 窗户构造集
    /// </summary>
    public class ApertureSet
    {
        public string Type { get; set; } = string.Empty;
        /// <summary>
        /// The window, skylight and operable construction slots are independent strings, and these
        /// classes allow any of them to stay empty.
        /// </summary>
        public string WindowConstruction { get; set; } = string.Empty;
        public string SkylightConstruction { get; set; } = string.Empty;
        public string OperableConstruction { get; set; } = string.Empty;

        public ApertureSet()
        {
        }
    }

    /// <summary>
    /// 门构造集
    /// </summary>
    public class DoorSet
    {
        public string Type { get; set; } = string.Empty;
        public string ExteriorConstruction { get; set; } = string.Empty;
        public string ExteriorGlassConstruction { get; set; } = string.Empty;
        public string OverheadConstruction { get; set; } = string.Empty;

        public DoorSet()
        {
        }
    }
} 
