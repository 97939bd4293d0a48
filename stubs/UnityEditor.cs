// Stand-in for UnityEditor's MenuItem attribute: the menu entries of the editor helper. Here the
// example's `-executeMethod Class.Method` runs them, as the editor's command line does.
using System;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public readonly string menuItem;
        public MenuItem(string itemName) { menuItem = itemName; }
    }
}
