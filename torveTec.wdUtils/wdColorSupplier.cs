/*
 * Hands out colors from a fixed 28-entry palette in order, wrapping back to the start after the
 * last one. Each instance keeps its own position in colorIndex, which NextColorIndex reads and
 * advances, and which Reset, StartAt or the setter move. NextColor looks up the palette at that
 * position. StaticNextColor goes through one lazily created shared instance, so every caller of it
 * advances the same counter, while GetColor maps any index onto the palette without touching the
 * counter.
 */
using System.Drawing;


namespace torveTec.wdUtils
{
    /// <summary>
    /// 順番に色を供給するクラス
    /// </summary>

    public class wdColorSupplier
    {
        /// <summary>
        /// Created on the first read of StaticInstance and kept from then on.
        /// </summary>
        private static wdColorSupplier _static;

        protected int colorIndex = 0;

          // http://stackoverflow.com/questions/303681/c-sharp-and-getting-a-random-colour
        public static readonly Color[] COLORS = new Color[]{
            Color.LightSalmon,
            Color.LightSteelBlue,
            Color.Gold,
            Color.DarkSeaGreen,
            Color.Plum,
            Color.LemonChiffon,

            Color.SteelBlue,
            Color.Yellow,
            Color.MistyRose,
            Color.MediumSeaGreen,
            Color.PowderBlue,
            Color.Red,

            Color.Goldenrod,
            Color.ForestGreen,
            Color.Indigo,
            Color.PapayaWhip,
            Color.Coral,
            Color.LightSlateGray,

            Color.Goldenrod,
            Color.Teal,
            Color.PowderBlue,
            Color.Orange,
            Color.PaleGreen,
            Color.LavenderBlush,

            Color.LightGray,
            Color.Tomato,
            Color.Linen,
            Color.Honeydew
        };

        public static wdColorSupplier StaticInstance
        {
            get
            {
                if (_static == null)
                {
                    _static = new wdColorSupplier();
                }
                return _static;
            }
        }

        public wdColorSupplier()
        { 
        }

        /// <summary>
        /// 選択された番目の色を返す。最後まで行ったら要素の最初にループする。
        /// </summary>
        /// <param name="index">インデックス</param>
        public Color GetColor(int index)
        {
            // Subtracts the palette length until the index is in range, so index 30 becomes 2 and
            // returns Gold.
            while (index >= COLORS.Length)
            {
                index = index - COLORS.Length;
            }
            return COLORS[index];
        }

        /// <summary>
        /// 次の色を返す
        /// </summary>
        public Color NextColor
        {
            get
            {
                return COLORS[this.NextColorIndex];
            }
        }

        /// <summary>
        /// 次のインデックスを返す
        /// </summary>
        public int NextColorIndex
        {
            get
            {
                // Wraps lazily: after 28 reads colorIndex is 28, so the next read resets it and
                // returns 0.
                if (this.colorIndex >= COLORS.Length)
                {
                    this.colorIndex = 0;
                }
                // Post-increment returns the current position and leaves the following one for the
                // next call.
                return this.colorIndex++;
            }
            set
            {
                this.colorIndex = value;
            }
        }

        /// <summary>
        /// インデックスを初期値にして、最初から使える状態にする
        /// </summary>
        public void Reset()
        {
            this.colorIndex = 0;
        }

        /// <summary>
        /// インデックスを指定した値から始める
        /// </summary>
        /// <param name="index">インデックス</param>
        public void StartAt(int index)
        {
            this.colorIndex = index;
        }

        public static Color StaticNextColor
        {
            get
            {
                return StaticInstance.NextColor;
            }
        }
 
    }
}
