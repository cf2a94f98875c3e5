/*
 * Shows a numbered block whose square sprite is tinted by its number along a color ramp. Init
 * finds the child renderer and label, and SetColors supplies the ramp. Both must run before Num is
 * assigned, because the setter writes the label and reads the ramp.
 */
using UnityEngine;

namespace MiniGames.Snake
{
    public class Block : Item
    {
        private SpriteRenderer _spRender;
        private TextMesh _labelNum;
        private int _num;

        public Color Color
        {
            get { return _spRender.color; }
            set { _spRender.color = value; }
        }

        public int Num
        {
            get { return _num; }
            set
            {
                // Negative values are clamped to zero before the label and tint are updated.
                _num = Mathf.Max(0, value);
                _labelNum.text = _num.ToString();
                Color = GetColorFromCount(_num);
            }
        }

        public override void Init()
        {
            _spRender = transform.Find("Square").GetComponent<SpriteRenderer>();
            _labelNum = transform.Find("Count").GetComponent<TextMesh>();
            GoType = E_GoType.Block;
        }

        int colorStep;
        Color[] colors;

        public void SetColors(Color[] colors, int colorStep)
        {
            this.colors = colors;
            this.colorStep = colorStep;
        }

        /// <summary>
        /// Walks bands of colorStep counts. With three colors and a step of 10, a count of 15 fails
        /// band 0 (15 &lt; 10) and falls in band 1 (15 &lt; 20), so it blends colors[1] to
        /// colors[2] at (15 - 10) / 10 = 0.5. Counts of 20 or more get the last color.
        /// </summary>
        private Color GetColorFromCount(int count)
        {
            for (int i = 0; i < colors.Length - 1; i++)
            {
                int cStep = (i + 1) * colorStep;
                if (count < cStep)
                {
                    return Color.Lerp(colors[i], colors[i + 1], (float) (count - i * colorStep)/colorStep);
                }
            }

            return colors[colors.Length - 1];
        }
    }
}
