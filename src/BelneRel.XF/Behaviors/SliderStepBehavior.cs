/*
 * Snaps the attached slider's value to one decimal place each time it changes. The handler is
 * added on attach and removed on detach, and a per-behavior flag stops the snap from re-triggering
 * itself.
 */
using System;
using Xamarin.Forms;

namespace BelneRel.XF.Behaviors
{
    public class SliderStepBehavior : Behavior<Slider>
    {
        private bool _coercingValue;

        protected override void OnAttachedTo(Slider bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ValueChanged += Slider_ValueChanged;
        }

        protected override void OnDetachingFrom(Slider bindable)
        {
            bindable.ValueChanged -= Slider_ValueChanged;
            base.OnDetachingFrom(bindable);
        }

        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Setting Value inside the handler raises ValueChanged again, and this returns at once
            // for that nested call. For example, 0.46 is set to 0.5, and the nested event for 0.5
            // is ignored.
            if (_coercingValue)
            {
                return;
            }
            _coercingValue = true;
            ((Slider)sender).Value = Math.Round(e.NewValue, 1);
            _coercingValue = false;
        }
    }
}
