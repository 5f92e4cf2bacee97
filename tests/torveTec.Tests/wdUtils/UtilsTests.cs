/*
 * Checks three drawing helpers. RoundedRect.CreatePath must build a closed outline that has Bezier
 * corners only when corners are asked for. CreateColorShade must move a colour's RGB channels
 * toward black or white by a fraction while keeping alpha. wdColorSupplier must hand out its
 * COLORS palette in order and wrap around at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using torveTec.wdUtils;
using Xunit;

namespace torveTec.Tests.wdUtils
{
    public class UtilsTests
    {
        [Fact]
        public void CreatePath_RoundsTheChosenCornersOfAClosedFigure()
        {
            using (GraphicsPath all = RoundedRect.CreatePath(new Rectangle(0, 0, 100, 50), 10))
            using (GraphicsPath none = RoundedRect.CreatePath(new RectangleF(0, 0, 100, 50), 10, 1, CornerType.None))
            {
                byte[] types = all.PathTypes;
                Assert.True((types[types.Length - 1] & (byte)PathPointType.CloseSubpath) != 0);
                Assert.Contains(types, t => (t & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier);
                // A 100×50 rectangle gives bounds 1,1,98,48, so the outline is inset by one unit
                // on every side.
                Assert.Equal(new RectangleF(1, 1, 98, 48), all.GetBounds());
                Assert.DoesNotContain(none.PathTypes, t => (t & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Bezier);
            }
        }

        [Fact]
        public void CreateColorShade_BlendsTowardBlackOrWhiteAndKeepsAlpha()
        {
            Color c = Color.FromArgb(128, 200, 100, 0);
            // -0.5 halves each channel (200→100, 100→50); 0.5 goes halfway to 255, so 200→227.5,
            // 100→177.5 and 0→127.5 are expected as 227, 177 and 127, meaning fractions are
            // truncated.
            Assert.Equal(Color.FromArgb(128, 100, 50, 0), wdColorUtils.CreateColorShade(c, -0.5f));
            Assert.Equal(Color.FromArgb(128, 227, 177, 127), wdColorUtils.CreateColorShade(c, 0.5f));
            Assert.Equal(c, wdColorUtils.CreateColorShade(c, 0));
        }

        [Fact]
        public void ColorSupplier_StepsThroughItsColoursAndWraps()
        {
            var supplier = new wdColorSupplier();
            Color[] first = Enumerable.Range(0, wdColorSupplier.COLORS.Length).Select(i => supplier.NextColor).ToArray();
            Assert.Equal(wdColorSupplier.COLORS, first);
            Assert.Equal(wdColorSupplier.COLORS[0], supplier.NextColor);
            // GetColor wraps by index, so COLORS.Length + 2 lands on COLORS[2].
            Assert.Equal(wdColorSupplier.COLORS[2], supplier.GetColor(wdColorSupplier.COLORS.Length + 2));
        }
    }
}
