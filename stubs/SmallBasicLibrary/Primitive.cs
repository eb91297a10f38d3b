// Stand-in for the Small Basic runtime library: a Primitive holds its value as text, and an array is
// the text "key=value;key=value;", with '=', ';' and '\' escaped by '\' inside keys and values.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.SmallBasic.Library
{
    public struct Primitive
    {
        private readonly string text;

        private Primitive(string text) { this.text = text; }

        public override string ToString() => text ?? "";

        /// <summary>
        /// This stub reads numbers as double, while Small Basic does its arithmetic in decimal, so
        /// sums such as 0.1 + 0.2 can come out differently in the last digits.
        /// </summary>
        internal double Number
        {
            get
            {
                double number;
                IsNumber(out number);
                return number;
            }
        }

        private bool IsNumber(out double number) => double.TryParse(ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);

        public static implicit operator Primitive(string text) => new Primitive(text);
        public static implicit operator Primitive(double number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));

        public static Primitive operator +(Primitive a, Primitive b)
        {
            double x, y;
            return a.IsNumber(out x) && b.IsNumber(out y) ? (Primitive)(x + y) : a.ToString() + b.ToString();
        }

        public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;
        public static Primitive operator *(Primitive a, Primitive b) => a.Number * b.Number;
        public static Primitive operator -(Primitive a) => -a.Number;
        public static Primitive operator <(Primitive a, Primitive b) => Truth(a.Number < b.Number);
        public static Primitive operator >(Primitive a, Primitive b) => Truth(a.Number > b.Number);
        public static Primitive operator <=(Primitive a, Primitive b) => Truth(a.Number <= b.Number);
        public static Primitive operator >=(Primitive a, Primitive b) => Truth(a.Number >= b.Number);
        public static Primitive operator ==(Primitive a, Primitive b) => Truth(a.ToString() == b.ToString());
        public static Primitive operator !=(Primitive a, Primitive b) => Truth(a.ToString() != b.ToString());

        public override bool Equals(object other) => other is Primitive && ToString() == other.ToString();
        public override int GetHashCode() => ToString().GetHashCode();

        private static Primitive Truth(bool value) => value ? "True" : "False";

        public static bool ConvertToBoolean(Primitive p) => p.ToString() == "True";

        public static Primitive op_And(Primitive a, Primitive b) => Truth(ConvertToBoolean(a) && ConvertToBoolean(b));

        public static Primitive GetArrayValue(Primitive array, Primitive index)
        {
            foreach (var entry in Entries(array))
                if (entry.Key == index.ToString()) return entry.Value;
            return "";
        }

        public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
        {
            var entries = Entries(array);
            int at = entries.FindIndex(entry => entry.Key == index.ToString());
            var item = new KeyValuePair<string, string>(index.ToString(), value.ToString());
            if (at < 0) entries.Add(item); else entries[at] = item;
            var joined = new StringBuilder();
            foreach (var entry in entries)
                joined.Append(Escape(entry.Key)).Append('=').Append(Escape(entry.Value)).Append(';');
            return joined.ToString();
        }

        internal static List<KeyValuePair<string, string>> Entries(Primitive array)
        {
            var entries = new List<KeyValuePair<string, string>>();
            string s = array.ToString(), key = null;
            var part = new StringBuilder();
            for (int k = 0; k < s.Length; k++)
            {
                if (s[k] == '\\' && k + 1 < s.Length) part.Append(s[++k]);
                else if (s[k] == '=' && key == null) { key = part.ToString(); part.Clear(); }
                else if (s[k] == ';')
                {
                    if (key != null) entries.Add(new KeyValuePair<string, string>(key, part.ToString()));
                    key = null;
                    part.Clear();
                }
                else part.Append(s[k]);
            }
            return entries;
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("=", "\\=").Replace(";", "\\;");
    }

    public static class Array
    {
        public static Primitive GetItemCount(Primitive array) => Primitive.Entries(array).Count;

        public static Primitive GetAllIndices(Primitive array)
        {
            Primitive indices = "";
            var entries = Primitive.Entries(array);
            for (int k = 0; k < entries.Count; k++)
                indices = Primitive.SetArrayValue(entries[k].Key, indices, k + 1);
            return indices;
        }
    }
}
