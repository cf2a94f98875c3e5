// Stand-in for FairyGUI's UIPackage: a package is a plain XML description under Resources/
// (format: components with named children, controllers and transitions; other items by name),
// and CreateObject builds the object tree from it. SetStringsSource supplies translated texts.
using System;
using System.Collections.Generic;
using System.Globalization;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        private static readonly Dictionary<string, UIPackage> _packages = new Dictionary<string, UIPackage>();
        private static readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        private readonly Dictionary<string, XML> _items = new Dictionary<string, XML>();

        public string name { get; private set; }

        // Reads Resources/<assetPath>.xml; the package is named after the file.
        public static UIPackage AddPackage(string assetPath)
        {
            Transition.Hook();
            string pkgName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            UIPackage pkg;
            if (_packages.TryGetValue(pkgName, out pkg))
            {
                return pkg;
            }
            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "'");
            }
            pkg = new UIPackage { name = pkgName };
            foreach (XML item in new XML(asset.text).Elements())
            {
                pkg._items[item.GetAttribute("name")] = item;
            }
            _packages[pkgName] = pkg;
            return pkg;
        }

        public static void RemovePackage(string packageIdOrName)
        {
            // An unknown name is ignored here, unlike FairyGUI, which throws for a name or id that
            // is not a loaded package.
            _packages.Remove(packageIdOrName);
        }

        public static string GetItemURL(string pkgName, string resName)
        {
            UIPackage pkg;
            if (!_packages.TryGetValue(pkgName, out pkg) || !pkg._items.ContainsKey(resName))
            {
                return null;
            }
            return "ui://" + pkgName + "/" + resName;
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            XML item = FindItem(pkgName, resName);
            return item != null ? Build(item, pkgName + "/" + resName, null) : null;
        }

        // Entries <string name="Package/Component/child/path">text</string>; applied to objects created later.
        public static void SetStringsSource(XML source)
        {
            _strings.Clear();
            foreach (XML entry in source.Elements("string"))
            {
                _strings[entry.GetAttribute("name")] = entry.text;
            }
        }

        internal static void ResetPackages()
        {
            _packages.Clear();
            _strings.Clear();
        }

        private static XML FindItem(string pkgName, string resName)
        {
            UIPackage pkg;
            XML item;
            if (_packages.TryGetValue(pkgName, out pkg) && pkg._items.TryGetValue(resName, out item))
            {
                return item;
            }
            return null;
        }

        private static GObject Build(XML def, string key, GComponent owner)
        {
            GObject obj;
            switch (def.name)
            {
                case "component": obj = new GComponent(); break;
                case "button": obj = new GButton(); break;
                case "text": obj = new GTextField(); break;
                case "loader": obj = new GLoader { url = def.GetAttribute("url") }; break;
                case "graph": obj = new GGraph(); break;
                case "image": obj = new GObject(); break;
                default: throw new Exception("FairyGUI stand-in: unknown object kind '" + def.name + "' at " + key);
            }
            obj.name = def.GetAttribute("name", "");
            GComponent com = obj as GComponent;
            if (com != null)
            {
                string src = def.GetAttribute("src");
                if (src != null)
                {
                    int slash = src.IndexOf('/');
                    string pkgName = slash < 0 ? key.Substring(0, key.IndexOf('/')) : src.Substring(0, slash);
                    XML srcItem = FindItem(pkgName, src.Substring(slash + 1));
                    if (srcItem == null)
                    {
                        throw new Exception("FairyGUI stand-in: missing item '" + src + "' at " + key);
                    }
                    Fill(com, srcItem, key);
                }
                Fill(com, def, key);
            }
            obj.SetXY(Number(def, "x", 0), Number(def, "y", 0));
            obj.SetSize(Number(def, "width", 0), Number(def, "height", 0));
            obj.visible = def.GetAttribute("visible") != "false";
            obj.touchable = def.GetAttribute("touchable") != "false";
            obj.grayed = def.GetAttribute("grayed") == "true";
            string text = def.GetAttribute("text") ?? def.GetAttribute("title");
            string translated;
            if (_strings.TryGetValue(key, out translated))
            {
                text = translated;
            }
            if (text != null)
            {
                obj.text = text;
            }
            string display = def.GetAttribute("display");
            if (display != null)
            {
                string[] parts = display.Split(':');
                obj.displayController = owner.GetController(parts[0]);
                obj.displayPages = parts[1].Split(',');
                if (obj.displayController == null)
                {
                    throw new Exception("FairyGUI stand-in: missing controller '" + parts[0] + "' at " + key);
                }
            }
            if (obj is GButton btn)
            {
                btn.selected = def.GetAttribute("selected") == "true";
            }
            return obj;
        }

        // Controllers and transitions first, so that children can name a controller in "display".
        private static void Fill(GComponent com, XML def, string key)
        {
            foreach (XML el in def.Elements())
            {
                string elName = el.GetAttribute("name", "");
                if (el.name == "controller")
                {
                    List<string> pages = new List<string>(el.GetAttribute("pages", "").Split(','));
                    com.controllers.Add(new Controller(elName, pages, (int)Number(el, "selected", 0)));
                }
                else if (el.name == "transition")
                {
                    com.transitions.Add(new Transition(elName, Number(el, "length", 0)));
                }
            }
            foreach (XML el in def.Elements())
            {
                if (el.name != "controller" && el.name != "transition")
                {
                    com.AddChild(Build(el, key + "/" + el.GetAttribute("name", ""), com));
                }
            }
        }

        private static float Number(XML def, string attr, float defValue)
        {
            string s = def.GetAttribute(attr);
            return s != null ? float.Parse(s, CultureInfo.InvariantCulture) : defValue;
        }
    }
}
