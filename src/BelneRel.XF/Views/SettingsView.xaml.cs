/*
 * Settings page whose slider handler rounds each user-set value to one decimal place, using a flag
 * to skip the ValueChanged event its own assignment raises.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelneRel.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentPage
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        bool _courcingSliderValue;
        private void Slider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (_courcingSliderValue)
                return;

            try
            {
                _courcingSliderValue = true;
                Slider slider = (Slider)sender;
                double newVal = e.NewValue;
                // For example 0.46 becomes 0.5; this re-enters the handler, which returns early.
                slider.Value = Math.Round(newVal, 1);
            }
            finally
            {
                // Cleared in finally so a failed cast cannot leave rounding disabled.
                _courcingSliderValue = false;
            }
        }
    }
}
