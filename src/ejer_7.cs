/*
 * Draws an 8×8 board and a set of text-shape pieces in a Small Basic graphics window, then lets
 * the user drag any piece with the mouse. _Main runs initboard, which fills the shared pos, size
 * and color tables and paints the squares, and then initchessmen, which reads those tables and the
 * board layout to create one shape per occupied square and record its top-left corner in men. The
 * three mouse handlers share picked, dx and dy: mouse down picks a shape and remembers the grab
 * offset, move repositions it, and up releases it. All state lives in static fields, and loop
 * variables such as i, x and y are reused by every method.
 */
using System;using Microsoft.SmallBasic.Library;internal sealed class _SmallBasicProgram {
private static Microsoft.SmallBasic.Library.Primitive picked;
private static Microsoft.SmallBasic.Library.Primitive mx;
private static Microsoft.SmallBasic.Library.Primitive iptr;
private static Microsoft.SmallBasic.Library.Primitive ilen;
private static Microsoft.SmallBasic.Library.Primitive pos;
private static Microsoft.SmallBasic.Library.Primitive board;
private static Microsoft.SmallBasic.Library.Primitive color;
private static Microsoft.SmallBasic.Library.Primitive size;
private static Microsoft.SmallBasic.Library.Primitive j;
private static Microsoft.SmallBasic.Library.Primitive y;
private static Microsoft.SmallBasic.Library.Primitive i;
private static Microsoft.SmallBasic.Library.Primitive x;
private static Microsoft.SmallBasic.Library.Primitive pieces;
private static Microsoft.SmallBasic.Library.Primitive p;
private static Microsoft.SmallBasic.Library.Primitive shex;
private static Microsoft.SmallBasic.Library.Primitive obj;
private static Microsoft.SmallBasic.Library.Primitive idec;
private static Microsoft.SmallBasic.Library.Primitive men;
private static Microsoft.SmallBasic.Library.Primitive nmen;
private static Microsoft.SmallBasic.Library.Primitive index;
private static Microsoft.SmallBasic.Library.Primitive my;
private static Microsoft.SmallBasic.Library.Primitive dx;
private static Microsoft.SmallBasic.Library.Primitive dy;
internal static void _Main() {
Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = (Microsoft.SmallBasic.Library.Primitive)"#003300";
// initboard must run first because it sets pos and size, which initchessmen reads.
initboard();
initchessmen();
// An empty picked means no piece is being dragged, and onmousemove checks for that.
picked = (Microsoft.SmallBasic.Library.Primitive)"";
// The handlers attach only after initchessmen has set nmen and index, which onmousedown loops
// over.
Microsoft.SmallBasic.Library.GraphicsWindow.MouseDown += new Microsoft.SmallBasic.Library.SmallBasicCallback(onmousedown);
Microsoft.SmallBasic.Library.GraphicsWindow.MouseMove += new Microsoft.SmallBasic.Library.SmallBasicCallback(onmousemove);
Microsoft.SmallBasic.Library.GraphicsWindow.MouseUp += new Microsoft.SmallBasic.Library.SmallBasicCallback(onmouseup);
Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
}

internal static void initboard() {
// pos is a Small Basic key=value array that puts the board's top-left corner at (120, 30).
pos = (Microsoft.SmallBasic.Library.Primitive)"x0=120;y0=30;";
// board is keyed by rank number, and each entry is a file-letter array of two-letter codes. The
// first letter picks a colour in color and the second picks a glyph in pieces. Ranks 3 to 6 are
// never set, so lookups there return an empty value.
board = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"a=BR;b=BN;c=BB;d=BQ;e=BK;f=BB;g=BN;h=BR;",board,(Microsoft.SmallBasic.Library.Primitive)8d);
board = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"a=BP;b=BP;c=BP;d=BP;e=BP;f=BP;g=BP;h=BP;",board,(Microsoft.SmallBasic.Library.Primitive)7d);
board = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"a=WP;b=WP;c=WP;d=WP;e=WP;f=WP;g=WP;h=WP;",board,(Microsoft.SmallBasic.Library.Primitive)2d);
board = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"a=WR;b=WN;c=WB;d=WQ;e=WK;f=WB;g=WN;h=WR;",board,(Microsoft.SmallBasic.Library.Primitive)1d);
// Keys W and B colour the pieces, and keys 0 and 1 are the square colours chosen by (file + rank)
// mod 2.
color = (Microsoft.SmallBasic.Library.Primitive)"W=white;B=black;0=SaddleBrown;1=BurlyWood;";
size = (Microsoft.SmallBasic.Library.Primitive)48d;
j = (Microsoft.SmallBasic.Library.Primitive)8d;
while (true) {
// The step is -1, so this test is always true and the loop runs j from 8 down to 1.
if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(((Microsoft.SmallBasic.Library.Primitive)(-1d) < (Microsoft.SmallBasic.Library.Primitive)0d)))
{if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((j>=(Microsoft.SmallBasic.Library.Primitive)1d)))
{break;}}else
{if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((j<=(Microsoft.SmallBasic.Library.Primitive)1d)))
{break;}}
// Rank 8 is drawn at the top: j=8 gives y=30, and j=1 gives y=30+7*48=366.
y = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(pos,(Microsoft.SmallBasic.Library.Primitive)"y0")+((Microsoft.SmallBasic.Library.Primitive)8d-j)*size;
i = (Microsoft.SmallBasic.Library.Primitive)1d;
while (true)
{
if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i<=(Microsoft.SmallBasic.Library.Primitive)8d)))
{break;}
// File i=1 gives x=120, and i=8 gives x=120+7*48=456.
x = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(pos,(Microsoft.SmallBasic.Library.Primitive)"x0")+(i-(Microsoft.SmallBasic.Library.Primitive)1d)*size;
// Example: a1 has i=1 and j=1, so the sum is 2, the remainder is 0 and the square is SaddleBrown.
// b1 gives remainder 1, which is BurlyWood.
Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(color,Microsoft.SmallBasic.Library.Math.Remainder(i+j,(Microsoft.SmallBasic.Library.Primitive)2d));
Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(x,y,size,size);
i+=(Microsoft.SmallBasic.Library.Primitive)1d;
}j+=-(Microsoft.SmallBasic.Library.Primitive)1d;
}
}

internal static void initchessmen() {
// The font size equals the square size, so each glyph is scaled to one square.
Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = size;
// Each value is a hex code point that math_hex2dec converts before GetCharacter turns it into
// text.
pieces = (Microsoft.SmallBasic.Library.Primitive)"P=265F;N=265E;B=265D;R=265C;Q=265B;K=265A;";
j = (Microsoft.SmallBasic.Library.Primitive)8d;
while (true) {
if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(((Microsoft.SmallBasic.Library.Primitive)(-1d) < (Microsoft.SmallBasic.Library.Primitive)0d)))
{if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((j>=(Microsoft.SmallBasic.Library.Primitive)1d)))
{break;}}else
{if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((j<=(Microsoft.SmallBasic.Library.Primitive)1d)))
{break;}}
y = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(pos,(Microsoft.SmallBasic.Library.Primitive)"y0")+((Microsoft.SmallBasic.Library.Primitive)8d-j)*size;
i = (Microsoft.SmallBasic.Library.Primitive)1d;
while (true)
{
if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i<=(Microsoft.SmallBasic.Library.Primitive)8d)))
{break;}
x = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(pos,(Microsoft.SmallBasic.Library.Primitive)"x0")+(i-(Microsoft.SmallBasic.Library.Primitive)1d)*size;
// The file letter is taken from "abcdefgh" at position i. Empty ranks and empty squares yield ""
// and are skipped.
p = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(board,j),Microsoft.SmallBasic.Library.Text.GetSubText((Microsoft.SmallBasic.Library.Primitive)"abcdefgh",i,(Microsoft.SmallBasic.Library.Primitive)1d));
if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((p!=(Microsoft.SmallBasic.Library.Primitive)"")))
{
Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(color,Microsoft.SmallBasic.Library.Text.GetSubText(p,(Microsoft.SmallBasic.Library.Primitive)1d,(Microsoft.SmallBasic.Library.Primitive)1d));
// math_hex2dec reads shex and writes idec, so shex must be set just before the call.
shex = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(pieces,Microsoft.SmallBasic.Library.Text.GetSubText(p,(Microsoft.SmallBasic.Library.Primitive)2d,(Microsoft.SmallBasic.Library.Primitive)1d));
math_hex2dec();
obj = Microsoft.SmallBasic.Library.Shapes.AddText(Microsoft.SmallBasic.Library.Text.GetCharacter(idec));
// This stores men[obj]["x"]. men is keyed by the shape name that AddText returns, and its
// coordinates are the square's top-left corner.
men = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(x,Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"x"),men,obj);
men = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(y,Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"y"),men,obj);
// The text is drawn 0.12*size (5.76 px at size 48) above the stored y. The hit test uses the
// stored value, not the drawn one.
Microsoft.SmallBasic.Library.Shapes.Move(obj,Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"x"),Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"y")-size*(Microsoft.SmallBasic.Library.Primitive)0.12);
}
i+=(Microsoft.SmallBasic.Library.Primitive)1d;
}
j+=-(Microsoft.SmallBasic.Library.Primitive)1d;
}
// The count and the index list are taken once here, and onmousedown walks index[1..nmen] to reach
// the shape names.
nmen = Microsoft.SmallBasic.Library.Array.GetItemCount(men);
index = Microsoft.SmallBasic.Library.Array.GetAllIndices(men);
}

internal static void onmousedown() {
mx = Microsoft.SmallBasic.Library.GraphicsWindow.MouseX;
my = Microsoft.SmallBasic.Library.GraphicsWindow.MouseY;
i = (Microsoft.SmallBasic.Library.Primitive)1d;
while (true) {
if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i<=nmen)))
{break;}
// Shapes are tested in index order, and the first whose size×size box contains the click wins.
obj = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(index,i);
x = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"x");
y = Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,obj),(Microsoft.SmallBasic.Library.Primitive)"y");
// The bounds are inclusive, so a click on an edge shared by two squares can match either one. The
// earlier entry in index wins.
if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And((x<=mx),(mx<=x+size)),(y<=my)),(my<=y+size))))
{
picked = obj;
// dx and dy keep the grab point inside the piece, so it does not jump to the cursor when moved.
dx = mx-x;
dy = my-y;
// Setting i past nmen ends the loop after the increment below. If nothing matches, picked keeps
// its previous value.
i = nmen+(Microsoft.SmallBasic.Library.Primitive)1d;
}i+=(Microsoft.SmallBasic.Library.Primitive)1d;
}
}

internal static void onmousemove() {
// Moves happen only between a hit in onmousedown and the next mouse up.
if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((picked!=(Microsoft.SmallBasic.Library.Primitive)""))) {
mx = Microsoft.SmallBasic.Library.GraphicsWindow.MouseX;
my = Microsoft.SmallBasic.Library.GraphicsWindow.MouseY;
x = mx-dx;
y = my-dy;
// The stored position is updated as well, so a later click finds the piece at its new place.
men = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(x,Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,picked),(Microsoft.SmallBasic.Library.Primitive)"x"),men,picked);
men = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(y,Microsoft.SmallBasic.Library.Primitive.GetArrayValue(men,picked),(Microsoft.SmallBasic.Library.Primitive)"y"),men,picked);
// The same 0.12*size lift as in initchessmen keeps the glyph aligned with its stored box.
Microsoft.SmallBasic.Library.Shapes.Move(picked,x,y-size*(Microsoft.SmallBasic.Library.Primitive)0.12);
}
}

internal static void onmouseup() {
// Clearing picked stops further moves. The piece stays where it was dropped and is not snapped to
// a square.
picked = (Microsoft.SmallBasic.Library.Primitive)"";
}

/// <summary>
/// Reads shex, writes idec, and uses iptr and ilen as scratch fields.
/// </summary>
internal static void math_hex2dec() {
idec = (Microsoft.SmallBasic.Library.Primitive)0d;
ilen = Microsoft.SmallBasic.Library.Text.GetLength(shex);
iptr = (Microsoft.SmallBasic.Library.Primitive)1d;
while (true) {
if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((iptr<=ilen)))
{break;}
// Each digit's value is its 1-based position in the table minus 1, added after shifting idec left
// by one hex digit. Example "1F": 0*16+1=1, then 1*16+15=31. The table holds only uppercase
// digits.
idec = idec*(Microsoft.SmallBasic.Library.Primitive)16d+Microsoft.SmallBasic.Library.Text.GetIndexOf((Microsoft.SmallBasic.Library.Primitive)"0123456789ABCDEF",Microsoft.SmallBasic.Library.Text.GetSubText(shex,iptr,(Microsoft.SmallBasic.Library.Primitive)1d))-(Microsoft.SmallBasic.Library.Primitive)1d;
iptr+=(Microsoft.SmallBasic.Library.Primitive)1d;
}
}
}
