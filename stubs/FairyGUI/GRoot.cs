// Stand-in for FairyGUI's GRoot: the root the windows show under, with the content size and sound
// volume; plus host-facing lookups (showing windows, objects by "<window>/<child>/..." path).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        private static GRoot _inst;

        /// <summary>
        /// Only stored; nothing here plays sound, while FairyGUI's GRoot plays UI sounds at this
        /// volume.
        /// </summary>
        public float soundVolume = 1;

        public static GRoot inst
        {
            get
            {
                if (_inst == null)
                {
                    Transition.Hook();
                    _inst = new GRoot();
                    _inst.name = "GRoot";
                    _inst.SetSize(Screen.width, Screen.height);
                }
                return _inst;
            }
        }

        // Showing windows, bottom to top.
        public List<Window> showingWindows
        {
            get
            {
                List<Window> list = new List<Window>();
                for (int i = 0; i < numChildren; i++)
                {
                    if (GetChildAt(i) is Window win)
                    {
                        list.Add(win);
                    }
                }
                return list;
            }
        }

        // The content size keeps the design size on the matched side and follows the screen's aspect.
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sw = Screen.width, sh = Screen.height;
            bool matchWidth = screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth
                || (screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidthOrHeight && sw / sh < (float)designResolutionX / designResolutionY);
            float scale = matchWidth ? sw / designResolutionX : sh / designResolutionY;
            SetSize((float)System.Math.Round(sw / scale), (float)System.Math.Round(sh / scale));
        }

        public void ShowWindow(Window win)
        {
            // No modal layer is kept here, whereas FairyGUI's GRoot also adjusts its modal layer
            // when a window is shown or hidden.
            bool wasShowing = win.parent == this;
            AddChild(win);
            if (!wasShowing)
            {
                win.AddedToRoot();
            }
        }

        public void HideWindowImmediately(Window win)
        {
            if (win.parent == this)
            {
                RemoveChild(win);
                win.RemovedFromRoot();
            }
        }

        // The window's UIType property (read by reflection) if it has one, else its name, else its type name.
        public static string WindowName(Window win)
        {
            PropertyInfo prop = win.GetType().GetProperty("UIType");
            object value = prop != null ? prop.GetValue(win) : null;
            if (value != null)
            {
                return value.ToString();
            }
            return string.IsNullOrEmpty(win.name) ? win.GetType().Name : win.name;
        }

        // The topmost showing window called windowName (UIType, name or C# type name).
        public Window FindShowing(string windowName)
        {
            List<Window> wins = showingWindows;
            for (int i = wins.Count - 1; i >= 0; i--)
            {
                Window win = wins[i];
                if (WindowName(win) == windowName || win.name == windowName || win.GetType().Name == windowName)
                {
                    return win;
                }
            }
            return null;
        }

        // "<window>/<child>/<child>": children are looked up under the window's contentPane.
        public static GObject FindByPath(string path)
        {
            string[] parts = path.Split('/');
            Window win = inst.FindShowing(parts[0]);
            GObject current = win;
            for (int i = 1; i < parts.Length && current != null; i++)
            {
                GComponent com = current == win && win.contentPane != null ? win.contentPane : current as GComponent;
                current = com != null ? com.GetChild(parts[i]) : null;
            }
            return current;
        }

        // Lines for the host's "show": each showing window, then its texts, buttons, loaders and controllers.
        public static List<string> Describe()
        {
            List<string> lines = new List<string>();
            foreach (Window win in inst.showingWindows)
            {
                lines.Add("[" + WindowName(win) + "]");
                if (win.contentPane != null)
                {
                    DescribeChildren(win.contentPane, "", lines);
                }
            }
            return lines;
        }

        private static void DescribeChildren(GComponent com, string prefix, List<string> lines)
        {
            foreach (Controller c in com.controllers)
            {
                lines.Add("  " + prefix + "#" + c.name + "=" + c.selectedPage);
            }
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject child = com.GetChildAt(i);
                string path = prefix + child.name;
                string hidden = child.visible && child.shownByGear ? "" : " (hidden)";
                if (child is GButton btn)
                {
                    lines.Add("  " + path + " [button] \"" + btn.title + "\"" + (btn.selected ? " selected" : "") + (btn.grayed ? " grayed" : "") + hidden);
                }
                else if (child is GTextField)
                {
                    lines.Add("  " + path + " \"" + child.text + "\"" + hidden);
                }
                else if (child is GLoader loader)
                {
                    lines.Add("  " + path + " [loader] " + loader.url + hidden);
                }
                if (child is GComponent sub && hidden.Length == 0)
                {
                    DescribeChildren(sub, path + "/", lines);
                }
            }
        }

        internal static void ResetRoot()
        {
            if (_inst != null)
            {
                while (_inst.numChildren > 0)
                {
                    _inst.RemoveChild(_inst.GetChildAt(0));
                }
            }
            _inst = null;
        }
    }
}
