/*
 * Defines an attached bool property, EnableClickSound, that defaults to false, with static Get and
 * Set accessors so markup can set it on any bindable object.
 */
using Xamarin.Forms;

namespace BelneRel.XF.Controls
{
    public static class TapGestureRecognizerHelper
    {
        public static readonly BindableProperty EnableClickSoundProperty = BindableProperty.CreateAttached("EnableClickSound", typeof(bool), typeof(TapGestureRecognizerHelper), false);

        public static bool GetEnableClickSound(BindableObject view) => (bool)view.GetValue(EnableClickSoundProperty);

        public static void SetEnableClickSound(BindableObject view, bool value) => view.SetValue(EnableClickSoundProperty, value);
    }
}
