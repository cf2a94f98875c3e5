// Stand-in for FairyGUI's UIConfig, FontManager, BaseFont and UIContentScaler: plain settings holders.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public static class UIConfig
    {
        public static string defaultFont = "";
        public static AudioClip buttonSound;
    }

    public class BaseFont
    {
        public string name;
    }

    public static class FontManager
    {
        private static readonly Dictionary<string, BaseFont> _fonts = new Dictionary<string, BaseFont>();

        public static void RegisterFont(BaseFont font, string alias)
        {
            _fonts[font.name] = font;
            if (alias != null)
            {
                _fonts[alias] = font;
            }
        }

        // A registered font, else a new (dynamic) font of that name, as FairyGUI does.
        public static BaseFont GetFont(string name)
        {
            BaseFont font;
            if (!_fonts.TryGetValue(name, out font))
            {
                font = new BaseFont { name = name };
            }
            return font;
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            MatchWidth,
            MatchHeight
        }
    }
}
