/*
 * Holds one menu entry: a title, an icon string and a target Type.
 */
using System;

namespace QualaVio.Models.MenuItems
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
