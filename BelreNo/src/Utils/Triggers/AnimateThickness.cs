/*
 * Trigger action that animates a Thickness property from From to To over Duration milliseconds
 * with the chosen easing, after an optional delay.
 */
using System;
using System.Threading.Tasks;
using Xamanimation;
using Xamanimation.Helpers;
using Xamarin.Forms;

namespace BelreNo.Utils.Triggers
{
    public class AnimateThickness : AnimationBaseTrigger<Thickness>
    {
        protected override async void Invoke(VisualElement sender)
        {
            if (TargetProperty == null) throw new NullReferenceException("Null Target property.");

            if (Delay > 0) await Task.Delay(Delay);

            // The property's current value goes in as the default start point, read after the
            // delay so it reflects any change made meanwhile.
            SetDefaultFrom((Thickness)sender.GetValue(TargetProperty));

            // The handle includes the property name, so animations on different Thickness
            // properties of one element are tracked separately.
            sender.Animate(
                "AnimateThickness" + TargetProperty.PropertyName,
                new Animation(
                    value => sender.SetValue(TargetProperty, AnimationHelper.GetThicknessValue(From, To, value))),
                rate: 16, //Rate calculated for 60 FPS
                length: Duration,
                easing: EasingHelper.GetEasing(Easing));
        }
    }
}
