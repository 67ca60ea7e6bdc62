/*
 * Describes animations as serializable settings: ShapeEffect holds one animation on a shape, with
 * timing, trigger, repeat and text-range options, and SlideEffect holds slide transition and
 * advance settings. Both are plain property bags for Newtonsoft.Json. Most members are nullable
 * and carry NullValueHandling.Ignore, so only assigned values reach the JSON. Index,
 * ParagraphEffect, EffectClickIndex and EffectCategory are value types without that attribute and
 * are always written, as 0 or false when unset. Flags such as AutoReverse, RewindAtEnd, Hidden and
 * AdvanceOnTime are strings, not bools, so they keep whatever text is assigned.
 */
using System;

namespace Rain.PPTalk
{
    /// <summary>
    /// 动画描述
    /// </summary>
    public class ShapeEffect
    {
        /// <summary>
        /// Index is serialized even when 0, and nothing in this class keeps it unique among a
        /// shape's effects. The DefaultValue(null) tags below only record metadata matching the
        /// nullable default. Nulls are dropped because of NullValueHandling.Ignore, which
        /// TriggerBookmark also has without a DefaultValue tag.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 段落动画
        /// </summary>
        public bool ParagraphEffect { get; set; }

        /// <summary>
        /// 段落编号
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ParagraphNumber { get; set; }

        /// <summary>
        /// 点击次数
        /// </summary>
        public int EffectClickIndex { get; set; }


        /// <summary>
        /// 效果类型
        /// </summary>
        public int EffectCategory { get; set; }

        /// <summary>
        /// 效果
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EffectType { get; set; }


        /// <summary>
        /// TextRangeStart and TextRangeLength are independent nullables. Nothing here requires both
        /// to be set together or the length to be positive, so readers must handle one being null
        /// while the other has a value.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TextRangeStart { get; set; }

        /// <summary>
        /// The length is kept apart from the start, so the range ends at start plus length: Start 5
        /// with Length 3 covers three characters beginning at position 5.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TextRangeLength { get; set; }

        /// <summary>
        /// Paragraph is a separate nullable int from ParagraphNumber and from the ParagraphEffect
        /// flag. None of the three is tied to the others in this class, so setting one does not set
        /// or clear the rest.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Paragraph { get; set; }


        /// <summary>
        /// 名称
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DisplayName { get; set; }

        /// <summary>
        /// 持续时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Duration { get; set; }

        /// <summary>
        /// 加速时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Accelerate { get; set; }

        /// <summary>
        /// 弹跳效果
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? BounceEndIntensity { get; set; }

        /// <summary>
        /// 减速时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Decelerate { get; set; }

        /// <summary>
        /// 自动反转
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AutoReverse { get; set; }



        /// <summary>
        /// 开始结束效果  MsoTriState
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BounceEnd { get; set; }




        /// <summary>
        /// TriggerShapeId, TriggerType, TriggerDelayTime and TriggerBookmark are independent
        /// nullables; this class does not require a shape id or bookmark when a trigger type is
        /// given.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TriggerShapeId { get; set; }

        /// <summary>
        /// 触发条件 TriggerType
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TriggerType { get; set; }

        /// <summary>
        /// 延迟时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? TriggerDelayTime { get; set; }

        /// <summary>
        /// 速度
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Speed { get; set; }

        /// <summary>
        /// 重复次数
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RepeatCount { get; set; }

        /// <summary>
        /// 重复持续时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? RepeatDuration { get; set; }

        /// <summary>
        /// 重播 MsoAnimRestart
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Restart { get; set; }

        /// <summary>
        /// 是否播放动画后倒回到开始外观
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RewindAtEnd { get; set; }

        /// <summary>
        /// 平滑加速
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SmoothStart { get; set; }

        /// <summary>
        /// 平滑减速
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SmoothEnd { get; set; }

        /// <summary>
        /// 触发动画的书签
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TriggerBookmark { get; set; }

        /// <summary>
        /// Flyin方向、Wipe方向
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Direction { get; set; }
    }

    /// <summary>
    /// 幻灯片动画
    /// </summary>
    public class SlideEffect
    {
        /// <summary>
        /// 过渡时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? Duration { get; set; }

        /// <summary>
        /// 动画速度
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Speed { get; set; }

        /// <summary>
        /// 动画效果
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EntryEffect { get; set; }

        /// <summary>
        /// 是否自动切换下一张
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AdvanceOnTime { get; set; }

        /// <summary>
        /// 是否点击预演放映满足条件后自动进入下一张幻灯片
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string AdvanceOnClick { get; set; }

        /// <summary>
        /// 自动切换所需时间
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public float? AdvanceTime { get; set; }

        /// <summary>
        /// 不显示幻灯片标识
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Hidden { get; set; }

        /// <summary>
        /// 循环播放声音播放
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LoopSoundUntilNext { get; set; }
    }
}
