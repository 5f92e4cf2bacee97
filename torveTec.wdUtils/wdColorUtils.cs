using System.Drawing;
using System.Drawing.Drawing2D;

namespace torveTec.wdUtils
{
    public class wdColorUtils
    {
        /// <summary>         
        /// brightness enhansment factor1         
        /// </summary>
        public static readonly float BrightnessEnhancementFactor1 = 0.3f;

        /// <summary>         
        /// brightness enhansment factor2         
        /// </summary>
        public static readonly float BrightnessEnhancementFactor2 = 0.5f;

        ///<summary>
        /// Creates color with corrected brightness. 
        /// </summary>
        /// <param name="color">Color to correct.</param>
        /// <param name="shadeFactor">The brightness correction factor. Must be between -1 and 1. 
        ///          Negative values produce darker colors.</param>
        /// <returns>Corrected Color structure.</returns>
        /// <example>         this.BackColor = wdColorUtils.CreateColorShade(BackColor, -0.5f);
        /// </example>
        public static Color CreateColorShade(Color color, float shadeFactor)
        {
            // Zero is returned unchanged without rebuilding the colour.
            if (shadeFactor == 0) return color;
            float red = color.R;
            float green = color.G;
            float blue = color.B;
            if (shadeFactor < 0)
            {
                // Negative factor scales toward black: -0.5 turns 200 into 200 * 0.5 = 100.
                shadeFactor = 1 + shadeFactor;
                red *= shadeFactor;
                green *= shadeFactor;
                blue *= shadeFactor;
            }
            else
            {
                // Positive factor moves toward white: 0.5 turns 100 into (255 - 100) * 0.5 + 100 =
                // 177.5, truncated to 177.
                red = (255 - red) * shadeFactor + red;
                green = (255 - green) * shadeFactor + green;
                blue = (255 - blue) * shadeFactor + blue;
            }
            // Alpha is kept; values outside -1..1 give components beyond 0..255, which makes
            // FromArgb throw.
            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

    }
}
