/*
 * Holds the privacy policy as one HTML constant, a heading and short paragraphs; joining the
 * literals with + keeps the whole value a compile-time constant.
 */
namespace BelneRel.XF.Properties
{
    public static class Resources
    {
        public const string PrivacyPolicy = "<html><body><h1>BelneRel Privacy Policy</h1>"
            + "<p>BelneRel is a timber cruising app. The sales, cruises, plots, trees and settings you enter are kept only on this device.</p>"
            + "<p>The app collects no personal information, sends no data over the network and shares nothing with anyone. "
            + "A cruise file leaves the device only when you export or share it yourself.</p>"
            + "<p>Removing the app removes all of its data.</p></body></html>";
    }
}
