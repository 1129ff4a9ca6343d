/*
 * Boolean app settings kept in Preferences. CallerMemberName makes each property's own name its
 * key, so EnableCrashReports uses "EnableCrashReports", and a setting never stored reads as false.
 */
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace BelneRel.XF.Services
{
    public class AppSettings
    {
        public bool UseNewLimitingDistanceCalculator { get => Get(); set => Set(value); }

        public bool SelectPrevNextTreeSkipsCountTrees { get => Get(); set => Set(value); }

        public bool EnableAnalitics { get => Get(); set => Set(value); }

        public bool EnableCrashReports { get => Get(); set => Set(value); }

        private static bool Get([CallerMemberName] string key = null) => Preferences.Get(key, false);

        private static void Set(bool value, [CallerMemberName] string key = null) => Preferences.Set(key, value);
    }
}
