/*
 * Two double tally settings kept in Preferences under their own property names through
 * CallerMemberName; each reads 0.5 until a value is stored.
 */
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace BelneRel.XF.Services
{
    public class TallySettings
    {
        public double TallyButtonTrayVerticalSize { get => Get(); set => Set(value); }

        public double PlotTallyButtonTrayVerticalSize { get => Get(); set => Set(value); }

        private static double Get([CallerMemberName] string key = null) => Preferences.Get(key, 0.5);

        private static void Set(double value, [CallerMemberName] string key = null) => Preferences.Set(key, value);
    }
}
