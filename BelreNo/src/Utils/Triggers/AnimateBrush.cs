/*
 * Trigger action that sets a Brush property to To in one step, after an optional Delay in
 * milliseconds.
 */
using System;
using System.Threading.Tasks;
using Xamanimation;
using Xamarin.Forms;

namespace BelreNo.Utils.Triggers
{
    public class AnimateBrush : AnimationBaseTrigger<Brush>
    {
        protected override async void Invoke(VisualElement sender)
        {
            if (TargetProperty == null) throw new NullReferenceException("Null Target property.");
            // A zero or negative Delay skips the wait, so the value is set at once.
            if (Delay > 0) await Task.Delay(Delay);
            sender.SetValue(TargetProperty, To);
        }
    }
}
