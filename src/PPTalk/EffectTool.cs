/*
 * Plain data classes that carry the parameters of single animation behaviours, such as motion,
 * colour, scale, rotation, property keyframes, commands, filters and set actions, for JSON
 * serialization with Newtonsoft.Json. They hold no logic. ColorEffect nests ColorFormat values,
 * and PropertyEffect nests a list of AnimationPoint. Almost every property is nullable and marked
 * NullValueHandling.Ignore, so a serialized object carries only the parameters that were assigned,
 * and an unset value stays distinct from zero.
 */
using System;
using System.Collections.Generic;

namespace Rain.PPTalk
{
    /// <summary>
    /// Motion parameters keep By, From and To as separate X and Y components, each null when
    /// unused, and Path holds the path as a string. Setting only ByX leaves the other five
    /// coordinates out of the JSON entirely.
    /// </summary>
    public class MotionEffect
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ByX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ByY { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? FromX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? FromY { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ToX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ToY { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Path { get; set; }
    }

    /// <summary>
    /// 颜色变化。BY、FROM 或 TO 参数是必选参数。ByGreen、ByRed、FromGreen、FromRed、ToGreen 和 ToRed 参数全部指定值后可替换 By、From 和 To 参数。
    /// </summary>
    public class ColorEffect
    {
        /// <summary>
        /// Unlike the other effect classes, these three ColorFormat properties carry no
        /// NullValueHandling attribute, so under default serializer settings an unset one is
        /// written as JSON null rather than omitted.
        /// </summary>
        public ColorFormat By { get; set; }
        public ColorFormat From { get; set; }
        public ColorFormat To { get; set; }
    }

    /// <summary>
    /// 颜色变化。
    /// </summary>
    public class ColorFormat
    {
        /// <summary>
        /// Each colour field is nullable and dropped from the JSON when unset. An instance may
        /// therefore carry just RGB, or just a scheme or theme colour with tint and brightness.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RGB { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SchemeColor { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? TintAndShade { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ObjectThemeColor { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Brightness { get; set; }
    }

    /// <summary>
    /// 激活对象大小缩放。BY、FROM 或 TO 参数是必选参数。FromX、FromY、ToX 和 ToY 参数全部指定值后可替换 By、From 和 To 参数。
    /// </summary>
    public class ScaleEffect
    {
        /// <summary>
        /// Scale factors split into X and Y for each of By, From and To, as in MotionEffect but
        /// without Path. Any combination may be left null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ByX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ByY { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? FromX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? FromY { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ToX { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? ToY { get; set; }
    }

    /// <summary>
    /// 值的范围为 0-360。BY 或 TO 参数是必选参数。To 参数可替换 By 参数。
    /// </summary>
    public class RotationEffect
    {
        /// <summary>
        /// Rotation is a single angle per parameter, so By, From and To are scalars rather than X/Y
        /// pairs.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? By { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? From { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? To { get; set; }
    }

    /// <summary>
    /// Animates one named property either through a From/To pair of string values or through the
    /// keyframe list in Points. All four members are omitted from the JSON when null.
    /// </summary>
    public class PropertyEffect
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Property { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string From { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string To { get; set; }
        /// <summary>
        /// NullValueHandling only drops a null list; an empty list is still written as [].
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<AnimationPoint> Points { get; set; }
    }

    /// <summary>
    /// One keyframe: Time is a nullable float, while Value and Formula are both strings, so a point
    /// may give either one or both.
    /// </summary>
    public class AnimationPoint
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Time { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Value { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Formula { get; set; }
    }

    /// <summary>
    /// Pairs a command string with the CommandType that says how to read it. Both are plain strings
    /// and are not checked here.
    /// </summary>
    public class CommandEffect
    {
        /// <summary>
        /// StrParam (字符串参数) 或者 IntParam（长整型参数）或者 ShapeCmd
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CommandType { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Command { get; set; }
    }

    /// <summary>
    /// Type, Subtype and Reveal are stored as unchecked strings; nothing in this class limits them
    /// to known names.
    /// </summary>
    public class FilterEffect
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Subtype { get; set; }
        /// <summary>
        /// In 或者 Out
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Reveal { get; set; }
    }

    /// <summary>
    /// Unlike PropertyEffect, this assigns a property a single target value with no From or Points.
    /// Both strings are omitted when null.
    /// </summary>
    public class SetEffect
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Property { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string To { get; set; }
    }
}
