/*
 * Holds one animation's settings for a shape as an object that Newtonsoft.Json can serialize:
 * AnimationType is a string, and the effect properties carry motion, color, scale, rotation or
 * general property parameters. Each property marked to ignore nulls is left out of the JSON when
 * unset.
 */
using Rain.Cps;
using Newtonsoft.Json;


namespace Rain.PPTalk
{
    /// <summary>
    /// A plain data holder with no logic; any combination of effects may be set, and nothing here
    /// checks that the set effects agree with AnimationType.
    /// </summary>
    public class ShapeAnimationBehavior
    {
        /// <summary>
        /// 动画类型
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AnimationType { get; set; }
        /// <summary>
        /// 路径动画
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public MotionEffect MotionEffect { get; set; }
        /// <summary>
        /// 颜色动画
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ColorEffect ColorEffect { get; set; }
        /// <summary>
        /// 缩放动画
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ScaleEffect ScaleEffect { get; set; }
        /// <summary>
        /// 旋转动画
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public RotationEffect RotationEffect { get; set; }
        /// <summary>
        /// 通用属性动画
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PropertyEffect PropertyEffect { get; set; }
    }
}
