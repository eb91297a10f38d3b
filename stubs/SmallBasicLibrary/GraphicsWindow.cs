// Stand-in for the Small Basic runtime library: the graphics window, drawn with Windows Forms. Drawing
// goes into a bitmap canvas and a list of text shapes, so it runs without a display; the form is made
// only when EndProgram shows the window.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public static class GraphicsWindow
    {
        internal const int Width = 640, Height = 480;
        internal static readonly Bitmap Canvas = new Bitmap(Width, Height);
        internal static readonly List<TextShape> Texts = new List<TextShape>();
        internal static Color Background = Color.White, Brush = Color.Black;
        internal static float TextSize = 12;
        internal static bool Used;
        private static Form window;

        /// <summary>
        /// This stub gives the property only a setter, while Small Basic's BackgroundColor can also
        /// be read.
        /// </summary>
        public static Primitive BackgroundColor { set { Background = ColorTranslator.FromHtml(value.ToString()); Repaint(); } }
        public static Primitive BrushColor { set { Brush = ColorTranslator.FromHtml(value.ToString()); } }
        public static Primitive FontSize { set { TextSize = (float)value.Number; } }
        /// <summary>
        /// Here MouseX and MouseY change only when the window raises a mouse event, or when code
        /// sets them, while in Small Basic they report where the pointer is now.
        /// </summary>
        public static Primitive MouseX { get; internal set; }
        public static Primitive MouseY { get; internal set; }

        public static event SmallBasicCallback MouseDown, MouseMove, MouseUp;

        public static void FillRectangle(Primitive x, Primitive y, Primitive width, Primitive height)
        {
            using (var g = Graphics.FromImage(Canvas))
            using (var brush = new SolidBrush(Brush))
                g.FillRectangle(brush, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number);
            Repaint();
        }

        internal static void Repaint()
        {
            Used = true;
            window?.Invalidate();
        }

        internal static void Show()
        {
            window = new Window();
            Application.Run(window);
        }

        private sealed class Window : Form
        {
            public Window()
            {
                DoubleBuffered = true;
                ClientSize = new Size(GraphicsWindow.Width, GraphicsWindow.Height);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(Background);
                e.Graphics.DrawImage(Canvas, 0, 0);
                foreach (var shape in Texts)
                    using (var brush = new SolidBrush(shape.Color))
                        e.Graphics.DrawString(shape.Text, shape.Font, brush, (float)shape.X, (float)shape.Y);
            }

            protected override void OnMouseDown(MouseEventArgs e) => Raise(e, GraphicsWindow.MouseDown);
            protected override void OnMouseMove(MouseEventArgs e) => Raise(e, GraphicsWindow.MouseMove);
            protected override void OnMouseUp(MouseEventArgs e) => Raise(e, GraphicsWindow.MouseUp);

            private static void Raise(MouseEventArgs e, SmallBasicCallback callback)
            {
                MouseX = e.X;
                MouseY = e.Y;
                callback?.Invoke();
            }
        }
    }

    internal sealed class TextShape
    {
        internal string Name, Text;
        internal Color Color;
        internal Font Font;
        internal double X, Y;
    }

    public static class Shapes
    {
        public static Primitive AddText(Primitive text)
        {
            var shape = new TextShape
            {
                Name = "Text" + (GraphicsWindow.Texts.Count + 1),
                Text = text.ToString(),
                Color = GraphicsWindow.Brush,
                Font = new Font("DejaVu Sans", GraphicsWindow.TextSize, GraphicsUnit.Pixel)
            };
            GraphicsWindow.Texts.Add(shape);
            GraphicsWindow.Repaint();
            return shape.Name;
        }

        public static void Move(Primitive name, Primitive x, Primitive y)
        {
            // For a name that matches no shape, Find gives null and this stub then throws, while
            // Small Basic's Shapes.Move ignores an unknown name.
            var shape = GraphicsWindow.Texts.Find(s => s.Name == name.ToString());
            shape.X = x.Number;
            shape.Y = y.Number;
            GraphicsWindow.Repaint();
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        // Nothing needs setting up before the program's body runs.
        public static void BeginProgram() { }

        // Shows the graphics window, if the program drew in it, and runs it until it is closed, so the
        // mouse handlers stay alive after the program's body has ended.
        public static void EndProgram()
        {
            if (GraphicsWindow.Used) GraphicsWindow.Show();
        }
    }
}
