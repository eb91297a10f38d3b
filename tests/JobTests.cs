using System.Drawing;
using System.Linq;
using Microsoft.SmallBasic.Library;
using Xunit;

// The program's state is static, so the board is set up once, as _Main does, for all the tests here.
public class JobTests
{
    static JobTests()
    {
        _SmallBasicProgram.initboard();
        _SmallBasicProgram.initchessmen();
    }

    // The text shape standing on a square, as initchessmen places it: at the square's corner, lifted 0.12 × 48.
    private static TextShape At(int file, int rank) => GraphicsWindow.Texts.SingleOrDefault(shape =>
        shape.X == 120 + 48 * (file - 1) && System.Math.Abs(shape.Y - (30 + 48 * (8 - rank) - 5.76)) < 0.001);

    private static void Mouse(double x, double y)
    {
        GraphicsWindow.MouseX = x;
        GraphicsWindow.MouseY = y;
    }

    [Fact]
    public void BoardShowsSquaresAndPiecesInStartPosition()
    {
        Assert.Equal(Color.SaddleBrown.ToArgb(), GraphicsWindow.Canvas.GetPixel(121, 367).ToArgb());
        Assert.Equal(Color.BurlyWood.ToArgb(), GraphicsWindow.Canvas.GetPixel(169, 367).ToArgb());
        Assert.Equal(32, GraphicsWindow.Texts.Count);
        Assert.Equal("\u265C", At(1, 1).Text);
        Assert.Equal(Color.White, At(1, 1).Color);
        Assert.Equal("\u265A", At(5, 8).Text);
        Assert.Equal(Color.Black, At(5, 8).Color);
    }

    [Fact]
    public void DraggedPieceFollowsTheMouseAndStaysWhereReleased()
    {
        var pawn = At(5, 2);
        Mouse(320, 330);
        _SmallBasicProgram.onmousedown();
        Mouse(320, 234);
        _SmallBasicProgram.onmousemove();
        _SmallBasicProgram.onmouseup();
        Assert.Same(pawn, At(5, 4));
        Assert.Null(At(5, 2));

        // Moving with no button held, or after a press on the empty square d4, moves nothing.
        var positions = Positions();
        Mouse(400, 400);
        _SmallBasicProgram.onmousemove();
        Mouse(270, 230);
        _SmallBasicProgram.onmousedown();
        Mouse(400, 400);
        _SmallBasicProgram.onmousemove();
        _SmallBasicProgram.onmouseup();
        Assert.Equal(positions, Positions());

        // The piece is grabbed again at its new place.
        Mouse(320, 234);
        _SmallBasicProgram.onmousedown();
        Mouse(320, 186);
        _SmallBasicProgram.onmousemove();
        _SmallBasicProgram.onmouseup();
        Assert.Same(pawn, At(5, 5));
    }

    private static string[] Positions() => GraphicsWindow.Texts.Select(shape => shape.X + "," + shape.Y).ToArray();
}
