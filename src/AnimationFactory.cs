/*
 * Builds a 200 ms storyboard that slides a target sideways by animating the X offset of its
 * TranslateTransform render transform from one value to another, easing out exponentially.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Rain
{
    public class AnimationFactory
    {
        /// <summary>
        /// Each read creates a new instance; the factory holds no state, so instances are
        /// interchangeable.
        /// </summary>
        public static AnimationFactory Instance
        {
            get
            {
                return new AnimationFactory();
            }
        }

        /// <summary>
        /// Note the argument order: the end value comes before the start value.
        /// </summary>
        public Storyboard GetAnimation(DependencyObject target, double to,double from)
        {
            Storyboard sb = new Storyboard();
            // The path only resolves when the target's RenderTransform is a TranslateTransform, so
            // the target needs one before the storyboard starts.
            Storyboard.SetTargetProperty(sb, new PropertyPath("(TextBlock.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTarget(sb, target);

            DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
            // A key frame at 0 ms pins the start to from, so the slide begins there whatever X
            // currently holds.
            EasingDoubleKeyFrame start = new EasingDoubleKeyFrame(from);
            start.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            start.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0));

            EasingDoubleKeyFrame end = new EasingDoubleKeyFrame(to);
            end.EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut };
            end.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(200));

            anim.KeyFrames.Add(start);
            anim.KeyFrames.Add(end);

            sb.Children.Add(anim);
            return sb;
        }


    }
}
