// Stand-in for the Small Basic runtime library: text and number helpers, 1-based like the language.
namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    public static class Text
    {
        public static Primitive GetLength(Primitive text) => text.ToString().Length;

        public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
        {
            string s = text.ToString();
            int from = System.Math.Max((int)start.Number - 1, 0);
            int count = System.Math.Min((int)length.Number, s.Length - from);
            return count > 0 ? s.Substring(from, count) : "";
        }

        public static Primitive GetIndexOf(Primitive text, Primitive part) => text.ToString().IndexOf(part.ToString(), System.StringComparison.Ordinal) + 1;

        public static Primitive GetCharacter(Primitive code) => char.ConvertFromUtf32((int)code.Number);
    }

    public static class Math
    {
        public static Primitive Remainder(Primitive dividend, Primitive divisor) => dividend.Number % divisor.Number;
    }

    public static class TextWindow
    {
        // This program never shows the text window, so there is nothing to wait for.
        public static void PauseIfVisible() { }
    }
}
