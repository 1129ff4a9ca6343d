/*
 * Holds a font name as a shared string constant.
 */
namespace BelneRel.XF.Constants
{
    public static class Fonts
    {
        public const string FAsolid = "FA-solid";
    }
}
