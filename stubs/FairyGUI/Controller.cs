// Stand-in for FairyGUI's Controller: a named list of pages with one selected.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Controller
    {
        public string name;
        private readonly List<string> _pageNames;
        private int _selectedIndex;

        public Controller(string controllerName, List<string> pageNames, int selected)
        {
            name = controllerName;
            _pageNames = pageNames;
            _selectedIndex = selected;
        }

        public int pageCount
        {
            get { return _pageNames.Count; }
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            // Stores any index and raises no change event, unlike FairyGUI, which throws past the
            // last page and fires onChanged.
            set { _selectedIndex = value; }
        }

        public string selectedPage
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _pageNames.Count ? _pageNames[_selectedIndex] : null; }
            set { SetSelectedPage(value); }
        }

        // An unknown page name selects page 0, as FairyGUI does.
        public void SetSelectedPage(string pageName)
        {
            int i = _pageNames.IndexOf(pageName);
            _selectedIndex = i < 0 ? 0 : i;
        }
    }
}
