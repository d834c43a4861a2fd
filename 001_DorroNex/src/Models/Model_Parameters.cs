/*
 * Holds plain data models for the recipes. Model_Vector is a three-component vector with a
 * parameterless constructor for JSON. RadianceParameters tags itself with the RadiationAnalysis
 * recipe type. SolarBodyParameters validates in every setter, so its constructor and factory
 * methods throw ArgumentException for bad input instead of storing it.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.Runtime.ConstrainedExecution;
using System.Text.Json;
using static Eto.Forms.Control;

namespace DorroNex.Models
{
    #region 向量
    public class Model_Vector
    {
        // 默认构造函数（用于JSON反序列化）
        public Model_Vector()
        {
        }

        public Model_Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
    #endregion

    #region 配方参数







    public class RadianceParameters : Recipe.ParameterBase
    {
        public double GroundReflectance { get; set; } = 0.2;

        // 可选：添加带参构造函数
        public RadianceParameters(double groundReflectance = 0.2)
        {
            GroundReflectance = groundReflectance;
            // Type is fixed here, so every instance reports RadiationAnalysis whatever reflectance
            // it carries; the argument replaces the 0.2 initializer.
            Type = Recipe.Model_RecipeBase.RecipeType.RadiationAnalysis; // 设置固定类型
        }
    }

    public class SolarBodyParameters
    {
        // 私有字段
        private string _posture = "standing";
        /// <summary>
        /// These defaults match the factory defaults below and lie inside every setter's range.
        /// </summary>
        private double _sharp = 135.0;
        private double? _bodyAz = null;
        private double _absorptivity = 0.7;
        private double _emissivity = 0.95;

        [Required]
        public string Posture
        {
            get => _posture;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("姿势不能为空");

                // Input is lowercased before the check and stored that way, so "Seated" is
                // accepted and saved as "seated"; any other word throws.
                var lowerValue = value.ToLower();
                if (lowerValue != "standing" && lowerValue != "seated" && lowerValue != "supine")
                    throw new ArgumentException("姿势必须是'standing', 'seated'或'supine'");

                _posture = lowerValue;
            }
        }

        [Range(0, 180)]
        public double Sharp
        {
            get => _sharp;
            set
            {
                // The bounds are inclusive: 0 and 180 pass, 180.5 throws. The Range attribute only
                // serves DataAnnotations validation, while this check runs on every assignment.
                if (value < 0 || value > 180)
                    throw new ArgumentException("太阳水平相对角度必须在0到180度之间");
                _sharp = value;
            }
        }

        [Range(0, 360)]
        public double? BodyAz
        {
            get => _bodyAz;
            set
            {
                // Null, meaning no facing direction, is always accepted; a value must lie between
                // 0 and 360 inclusive.
                if (value.HasValue && (value < 0 || value > 360))
                    throw new ArgumentException("人体面对方向必须在0到360度之间");
                _bodyAz = value;
            }
        }

        [Range(0, 1)]
        public double Absorptivity
        {
            get => _absorptivity;
            set
            {
                if (value < 0 || value > 1)
                    throw new ArgumentException("吸收率必须在0到1之间");
                _absorptivity = value;
            }
        }

        [Range(0, 1)]
        public double Emissivity
        {
            get => _emissivity;
            set
            {
                if (value < 0 || value > 1)
                    throw new ArgumentException("发射率必须在0到1之间");
                _emissivity = value;
            }
        }

        // 构造函数
        public SolarBodyParameters() { }

        public SolarBodyParameters(string posture, double sharp, double? bodyAz,
                                 double absorptivity, double emissivity)
        {
            // Assignments go through the validating setters in this order, so with both a bad
            // posture and a bad sharp value the posture error is thrown.
            Posture = posture;
            Sharp = sharp;
            BodyAz = bodyAz;
            Absorptivity = absorptivity;
            Emissivity = emissivity;
        }

        // 工厂方法模板
        public static SolarBodyParameters CreateStanding(double sharp = 135, double? bodyAz = null,
                                                       double absorptivity = 0.7, double emissivity = 0.95)
        {
            // The three factories differ only in the posture string they pass.
            return new SolarBodyParameters("standing", sharp, bodyAz, absorptivity, emissivity);
        }

        public static SolarBodyParameters CreateSeated(double sharp = 135, double? bodyAz = null,
                                                     double absorptivity = 0.7, double emissivity = 0.95)
        {
            return new SolarBodyParameters("seated", sharp, bodyAz, absorptivity, emissivity);
        }

        public static SolarBodyParameters CreateSupine(double sharp = 135, double? bodyAz = null,
                                                     double absorptivity = 0.7, double emissivity = 0.95)
        {
            return new SolarBodyParameters("supine", sharp, bodyAz, absorptivity, emissivity);
        }

        public override string ToString()
        {
            // An unset BodyAz prints as "null".
            return $"SolarBodyParameters [Posture={Posture}, Sharp={Sharp}, BodyAz={BodyAz?.ToString() ?? "null"}, Absorptivity={Absorptivity}, Emissivity={Emissivity}]";
        }
    }
    #endregion
}
